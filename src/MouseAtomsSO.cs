/*
 * Groups the press-start and release events for the left and right mouse buttons, which
 * CursorManager subscribes to.
 */
using UnityEngine;
using UnityAtoms.BaseAtoms;

[CreateAssetMenu(menuName = "PI/MouseAtoms")]
public class MouseAtomsSO: ScriptableObject
{
    
    public FloatEvent LeftMouseButtonStartedEvent;
    public FloatEvent RightMouseButtonStartedEvent;
    public FloatEvent LeftMouseButtonCancelledEvent;
    public FloatEvent RightMouseButtonCancelledEvent;

}
