/*
 * Pushes changes of the shared animation variables into Animator parameters. OnEnable subscribes a
 * handler to each variable's Changed event and OnDisable removes it. Each handler writes its value
 * straight to one parameter, so the Animator updates only when a value actually changes.
 */
using UnityEngine;
using UnityAtoms.BaseAtoms;

public class PlayerAnimator : MonoBehaviour
{
    public Animator Anim;
    public AnimationVariablesSO Variables;

    private void OnEnable() 
    {
        Variables.SpeedVariable.Changed.Register(UpdateAnimSpeedValue);
        Variables.FlatMovementVariable.Changed.Register(UpdateAnimMovementDirectionValues);
        Variables.IsInAirVariable.Changed.Register(UpdateAnimIsInAirValue);
        Variables.IsCrouchingVariable.Changed.Register(UpdateAnimCrouchValue);
        Variables.FaceDirectionVariable.Changed.Register(UpdateAnimFaceDirectionValue);
    }

    void OnDisable()
    {
        Variables.SpeedVariable.Changed.Unregister(UpdateAnimSpeedValue);
        Variables.FlatMovementVariable.Changed.Unregister(UpdateAnimMovementDirectionValues);
        Variables.IsInAirVariable.Changed.Unregister(UpdateAnimIsInAirValue);
        Variables.IsCrouchingVariable.Changed.Unregister(UpdateAnimCrouchValue);
        Variables.FaceDirectionVariable.Changed.Unregister(UpdateAnimFaceDirectionValue);
    }

    /// <summary>
    /// Becoming airborne plays the jump start state immediately as well as setting the flag;
    /// landing only clears the flag.
    /// </summary>
    void UpdateAnimIsInAirValue(bool value)
    {
        if(value == true)
        {
            Anim.Play("infantry_jump_1_start");
            Anim.SetBool("IsInAir", true);
        }
        else
        {
            Anim.SetBool("IsInAir", false);
        }
    }

    /// <summary>
    /// The parameter names here and in the other handlers must match the parameters defined in the
    /// assigned Animator controller.
    /// </summary>
    void UpdateAnimMovementDirectionValues(Vector2 value)
    {
        Anim.SetFloat("MovementDirectionX", value.x);
        Anim.SetFloat("MovementDirectionY", value.y);
    }

    void UpdateAnimSpeedValue(float value)
    {
        Anim.SetFloat("Speed", value);
    }

    void UpdateAnimCrouchValue(bool value)
    {
        Anim.SetBool("IsCrouching", value);
    }

    void UpdateAnimFaceDirectionValue(bool value)
    {
        Anim.SetBool("FaceDirection", value);
    }
}
