/*
 * Bundles the atom variables for player movement state into one asset, and PlayerAnimator copies
 * their changes into the Animator.
 */
using UnityEngine;
using UnityAtoms.BaseAtoms;

[CreateAssetMenu(menuName = "PI/Animation/Variables")]
public class AnimationVariablesSO: ScriptableObject
{
    public FloatVariable SpeedVariable;
    public Vector2Variable FlatMovementVariable;
    public BoolVariable IsInAirVariable;
    public BoolVariable IsCrouchingVariable;
    public BoolVariable FaceDirectionVariable;
}
