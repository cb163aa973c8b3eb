// A stand-in for Unity's Input System, not its code; the host plays the device.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem;

public class Mouse
{
    /// <summary>
    /// This is never null here, unlike the Input System, where Mouse.current is null while no mouse
    /// is present.
    /// </summary>
    public static Mouse current { get; } = new Mouse();
    public readonly Vector2Control position = new();

    public void WarpCursorPosition(Vector2 position) => this.position.value = position;
}

public class Vector2Control
{
    internal Vector2 value;

    public Vector2 ReadValue() => value;
}

public class InputActionAsset : ScriptableObject
{
    public readonly List<InputAction> Actions = new();

    public InputAction FindAction(string actionNameOrId) => Actions.Find(action => action.name == actionNameOrId);
}

public enum InputActionPhase { Started, Performed, Canceled }

public class InputAction
{
    public readonly string name;
    public event Action<CallbackContext> started, performed, canceled;

    public InputAction(string name) => this.name = name;

    public void Trigger(InputActionPhase phase, object value) =>
        (phase == InputActionPhase.Started ? started : phase == InputActionPhase.Performed ? performed : canceled)
        ?.Invoke(new CallbackContext { value = value });

    public struct CallbackContext
    {
        internal object value;

        public T ReadValue<T>() where T : struct => (T)value;
    }
}
