/*
 * Checks the behaviours through Scene as Program drives them: health, animator relaying, number
 * keys, cursor capture, camera turning, zoom, obstruction and follow targets. Each test builds a
 * Scene, whose constructor sends the Unity messages, then fires input actions and steps frames;
 * positions are compared with Near, within 0.01.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// One class, so that the tests, sharing the engine's statics, run in turn.
public class SceneTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh Scene, but Cursor and
    /// Mouse.current keep what earlier tests left.
    /// </summary>
    private readonly Scene scene = new Scene();
    private Transform Camera => scene.Camera.transform;

    private static void Near(float x, float y, float z, Vector3 actual) =>
        Assert.True(System.Numerics.Vector3.Distance(new Vector3(x, y, z), actual) < 0.01f);

    [Fact]
    public void HealthTakesDamageAndIsRestored()
    {
        // Starting from the 100 the Scene sets, 100 - 30 = 70, and then 70 + 5 = 75.
        scene.Health.DealDamage(30);
        scene.Health.RestoreHealth(5);
        Assert.Equal(75, scene.Health.HealthVariable.Value);
    }

    [Fact]
    public void AnimatorRelaysEachVariable()
    {
        AnimationVariablesSO variables = scene.AnimationVariables;
        variables.SpeedVariable.Value = 2f;
        variables.FlatMovementVariable.Value = new Vector2(1f, -1f);
        variables.IsCrouchingVariable.Value = true;
        variables.FaceDirectionVariable.Value = true;
        variables.IsInAirVariable.Value = true;
        Assert.Equal("infantry_jump_1_start", scene.PlayerAnimator.Anim.State);
        variables.IsInAirVariable.Value = false;
        // After OnDisable, the Speed of 3 is not relayed, so the Animator keeps 2; the earlier
        // IsInAir false was relayed.
        scene.PlayerAnimator.SendMessage("OnDisable");
        variables.SpeedVariable.Value = 3f;
        Assert.Equal(new Dictionary<string, object> { ["Speed"] = 2f, ["MovementDirectionX"] = 1f, ["MovementDirectionY"] = -1f,
            ["IsCrouching"] = true, ["FaceDirection"] = true, ["IsInAir"] = false }, scene.PlayerAnimator.Anim.Parameters);
    }

    [Fact]
    public void NumberKeySetsAlphaNumUntilDisabled()
    {
        scene.Fire("NumericalButton", InputActionPhase.Started, 3f);
        // The 5 fired after OnDisable must not replace the 3 set before it.
        scene.Input.SendMessage("OnDisable");
        scene.Fire("NumericalButton", InputActionPhase.Started, 5f);
        Assert.Equal(3, scene.Input.AlphaNumInputVariable.Value);
    }

    [Fact]
    public void HeldButtonCapturesCursorAndReleasePutsItBack()
    {
        Mouse.current.WarpCursorPosition(new Vector2(100f, 200f));
        scene.Fire("RightMouseButton", InputActionPhase.Started, 1f);
        Assert.Equal("Locked False", $"{Cursor.lockState} {Cursor.visible}");
        Mouse.current.WarpCursorPosition(new Vector2(300f, 50f));
        scene.Fire("RightMouseButton", InputActionPhase.Canceled, 0f);
        // Releasing the button puts the pointer back where the button went down, at (100, 200),
        // not where it was warped while held.
        Assert.Equal(new Vector2(100f, 200f), Mouse.current.position.ReadValue());
        Assert.Equal("None True", $"{Cursor.lockState} {Cursor.visible}");
    }

    [Fact]
    public void CameraSettlesBehindAndTurnsOnlyWhileAButtonIsHeld()
    {
        scene.Frames(60);
        Near(0f, 3f, -6f, Camera.position);
        scene.Move("MouseDelta", new Vector2(90f, 0f));
        // No button is held yet, so the delta leaves the camera facing +z.
        scene.Frames(1);
        Near(0f, 0f, 1f, Camera.forward);
        scene.Fire("LeftMouseButton", InputActionPhase.Started, 1f);
        scene.Move("MouseDelta", new Vector2(90f, 0f));
        scene.Frames(1);
        // With the left button held, a delta of 90 turns forward from +z to +x in one frame.
        Near(1f, 0f, 0f, Camera.forward);
        scene.PlayerCamera.MinVerticalAngle = -30f;
        scene.Move("MouseDelta", new Vector2(0f, 1000f));
        scene.Frames(1);
        // The view stops 30 degrees above level, because cos 30 ≈ 0.87 and sin 30 = 0.5.
        Near(0.87f, 0.5f, 0f, Camera.forward);
    }

    [Fact]
    public void WheelZoomsWithinMinAndMaxDistance()
    {
        scene.Move("MouseScroll", new Vector2(0f, -1f));
        scene.Frames(200);
        Assert.Equal(10f, scene.PlayerCamera.TargetDistance);
        Assert.Equal(-10f, Camera.position.z, 0.01f);
        scene.Move("MouseScroll", new Vector2(0f, 5f));
        scene.Frames(1);
        // A scroll of 5 drives TargetDistance from 10 down to 0 within one frame.
        Assert.Equal(0f, scene.PlayerCamera.TargetDistance);
    }

    [Fact]
    public void RockPullsCameraInFrontOfItUnlessIgnored()
    {
        scene.Rock(new Vector3(0f, 0f, -3f), 0.5f, true);
        scene.Frames(60);
        Assert.Equal(-6f, Camera.position.z, 0.01f);
        scene.Rock(new Vector3(0f, 0f, -3f), 0.5f, false);
        scene.Frames(1);
        // The rock that is not ignored puts the camera at z = -2.3 within one frame, in front of
        // the rock's near side at -2.5.
        Assert.Equal(-2.3f, Camera.position.z, 0.01f);
        // Zooming while obstructed starts from the camera.
        scene.Move("MouseScroll", new Vector2(0f, -0.2f));
        scene.Frames(1);
        Assert.Equal(3.3f, scene.PlayerCamera.TargetDistance, 0.01f);
    }

    [Fact]
    public void CameraMovesToANewFollowTarget()
    {
        scene.Follow(new Vector3(10f, 0f, 0f));
        scene.Frames(60);
        Near(10f, 3f, -6f, Camera.position);
    }

    [Fact]
    public void OnValidateClampsDefaultDistance()
    {
        scene.PlayerCamera.MaxDistance = 4f;
        scene.PlayerCamera.SendMessage("OnValidate");
        Assert.Equal(4f, scene.PlayerCamera.DefaultDistance);
    }
}
