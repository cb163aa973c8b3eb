// The start: turns lines on standard input into device input or calls, and prints what each changed.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;

// Reads commands from standard input, one per line until it ends, and drives a Scene with them.
// Button, pointer, wheel and key commands go through input actions, while the rest set health,
// animation variables, rocks or the follow target directly. Each line prints the values it
// changed. The invariant culture makes float.Parse take a dot as the decimal point, and the
// printed numbers use one too.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
AnimationVariablesSO variables = scene.AnimationVariables;
string line;
while ((line = Console.ReadLine()) != null)
{
    // Repeated spaces give no empty words; a blank line gives an empty array, so reading w[0]
    // throws IndexOutOfRangeException and prints unknown command.
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        // FormatException (a bad number, bool or button word, or an unknown command) and
        // IndexOutOfRangeException (too few words) both print unknown command.
        Console.WriteLine(Run(w));
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
    {
        Console.WriteLine($"unknown command: {line}");
    }
}

string Run(string[] w)
{
    float F(int i) => float.Parse(w[i]);
    Vector3 At() => new Vector3(F(1), F(2), F(3));
    // Maps left and right to the action names Scene registered; any other word counts as an
    // unknown command.
    string Button() => w[1] switch { "left" => "LeftMouseButton", "right" => "RightMouseButton", _ => throw new FormatException() };
    switch (w[0])
    {
        case "press":
            scene.Fire(Button(), InputActionPhase.Started, 1f);
            break;
        case "release":
            scene.Fire(Button(), InputActionPhase.Canceled, 0f);
            break;
        case "pointer":
            Mouse.current.WarpCursorPosition(new Vector2(F(1), F(2)));
            break;
        case "look":
            scene.Move("MouseDelta", new Vector2(F(1), F(2)));
            return $"mouse delta {scene.Input.MouseDeltaVariable.Value}";
        case "scroll":
            scene.Move("MouseScroll", new Vector2(0f, F(1)));
            return $"mouse scroll {scene.Input.MouseScrollVariable.Value}";
        case "frames":
            scene.Frames(int.Parse(w[1]));
            Transform camera = scene.Camera.transform;
            return $"camera at {camera.position}, forward {camera.forward}, target distance {scene.PlayerCamera.TargetDistance:F2}";
        case "key":
            scene.Fire("NumericalButton", InputActionPhase.Started, F(1));
            return $"alpha num {scene.Input.AlphaNumInputVariable.Value}";
        case "damage":
            scene.Health.DealDamage(int.Parse(w[1]));
            return $"health {scene.Health.HealthVariable.Value}";
        case "heal":
            scene.Health.RestoreHealth(int.Parse(w[1]));
            return $"health {scene.Health.HealthVariable.Value}";
        case "speed":
            variables.SpeedVariable.Value = F(1);
            return Animator();
        case "move":
            variables.FlatMovementVariable.Value = new Vector2(F(1), F(2));
            return Animator();
        case "air":
        case "crouch":
        case "face":
            (w[0] == "air" ? variables.IsInAirVariable : w[0] == "crouch" ? variables.IsCrouchingVariable : variables.FaceDirectionVariable)
                .Value = bool.Parse(w[1]);
            return Animator();
        case "rock":
            // The command is rock x y z radius, with an optional sixth word: ignored puts the rock
            // on the camera's ignore list, and the rock is in the physics list either way.
            bool ignored = w.Length > 5 && w[5] == "ignored";
            scene.Rock(At(), F(4), ignored);
            return $"rock at {At()}, radius {F(4):F2}, ignored: {ignored}";
        case "follow":
            scene.Follow(At());
            return $"camera follows {At()}";
        default:
            throw new FormatException();
    }
    // The press, release and pointer commands break out of the switch and report the cursor state
    // here.
    return $"cursor {Cursor.lockState}, visible {Cursor.visible}, pointer {Mouse.current.position.ReadValue()}";
}

string Animator()
{
    Animator anim = scene.PlayerAnimator.Anim;
    return $"animator {string.Join(", ", anim.Parameters)}; played {anim.State}";
}
