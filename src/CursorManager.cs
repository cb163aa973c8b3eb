/*
 * Locks and hides the cursor when a mouse-button press starts, then warps it back to where the
 * press began and shows it again when the press ends. Presses and releases arrive through the
 * MouseAtomsSO events. The button-down flags in PlayerInputSO decide whether a release still
 * restores the cursor.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityAtoms.BaseAtoms;


public class CursorManager : MonoBehaviour
{
    
    public MouseAtomsSO MouseAtoms;
    public PlayerInputSO Input;
    private Vector2 savedMousePosition = Vector2.zero;

    /// <summary>
    /// Mirrors Cursor.lockState after each change made here, so other components can read the mode
    /// from this object.
    /// </summary>
    public CursorLockMode CurrentLockMode;

    private bool mousePositionSaved;

    void OnEnable()
    {
        MouseAtoms.LeftMouseButtonStartedEvent.Register(SaveMousePosition);
        MouseAtoms.RightMouseButtonStartedEvent.Register(SaveMousePosition);
        MouseAtoms.LeftMouseButtonCancelledEvent.Register(SetMousePosition);
        MouseAtoms.RightMouseButtonCancelledEvent.Register(SetMousePosition);
    }

    void OnDisable()
    {
        MouseAtoms.LeftMouseButtonStartedEvent.Unregister(SaveMousePosition);
        MouseAtoms.RightMouseButtonStartedEvent.Unregister(SaveMousePosition);
        MouseAtoms.LeftMouseButtonCancelledEvent.Unregister(SetMousePosition);
        MouseAtoms.RightMouseButtonCancelledEvent.Unregister(SetMousePosition);
    }

    void Start()
    {
        CurrentLockMode = Cursor.lockState;
    }
 
    private void SetMousePosition()
    {
        // Restores only if a down flag is still set when the cancel event fires; otherwise the
        // cursor stays locked and hidden.
        if (Input.LeftMouseButtonDownVariable.Value || Input.RightMouseButtonDownVariable.Value)
        {
            Mouse.current.WarpCursorPosition(savedMousePosition);
            Cursor.lockState = CursorLockMode.None;
            CurrentLockMode = Cursor.lockState;
            mousePositionSaved = false;
            Cursor.visible = true;
        
        }
    }

    private void SaveMousePosition()
    {
        // While a position is saved, a press of the other button keeps the first saved position.
        if (!mousePositionSaved)
        {
            savedMousePosition = Mouse.current.position.ReadValue();
            Cursor.lockState = CursorLockMode.Locked;
            CurrentLockMode = Cursor.lockState;
            Cursor.visible = false;
            mousePositionSaved = true;
        }
    }
}
