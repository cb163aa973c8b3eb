/*
 * Builds a scene without Unity. A camera object carries PlayerCamera and CursorManager, and a
 * player object carries PlayerAnimator, Animator and HealthComponent, all reading two shared
 * ScriptableObjects whose atom fields WithAtoms fills first. The constructor sends OnEnable to the
 * input object, then OnValidate, Awake, OnEnable and Start to the four behaviours in that order.
 * Fire drives input actions by phase, Move also queues a cancel after the next frame, and Frames
 * sends Update then LateUpdate once per frame.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;

// Unity's part: builds the scene as Unity's files would, sends its messages in order and runs frames.
public class Scene
{
    /// <summary>
    /// This is constructed first, and the stub Camera sets Camera.main to the newest camera, so a
    /// new Scene takes over main.
    /// </summary>
    public readonly Camera Camera = new GameObject().AddComponent<Camera>();
    public readonly PlayerInputSO Input = WithAtoms(ScriptableObject.CreateInstance<PlayerInputSO>());
    public readonly AnimationVariablesSO AnimationVariables = WithAtoms(ScriptableObject.CreateInstance<AnimationVariablesSO>());
    public readonly PlayerCamera PlayerCamera;
    public readonly PlayerAnimator PlayerAnimator;
    public readonly HealthComponent Health;
    private readonly MonoBehaviour[] behaviours;
    private readonly List<string> movedThisFrame = new();

    public Scene()
    {
        // The collider list is static; clearing it keeps rocks made for an earlier Scene from
        // blocking this camera.
        Physics.Colliders.Clear();
        Time.deltaTime = 1f / 60f;
        Input.InputActions = ScriptableObject.CreateInstance<InputActionAsset>();
        // Fire finds actions by these exact names; any other name gives null from FindAction, and
        // Fire then throws NullReferenceException.
        foreach (string name in new[] { "NumericalButton", "LeftMouseButton", "RightMouseButton", "MouseDelta", "MouseScroll" })
        {
            Input.InputActions.Actions.Add(new InputAction(name));
        }
        // The mouse atoms hold the same four event objects as Input, so events raised on Input
        // reach whatever listens through mouseAtoms.
        MouseAtomsSO mouseAtoms = ScriptableObject.CreateInstance<MouseAtomsSO>();
        mouseAtoms.LeftMouseButtonStartedEvent = Input.LeftMouseButtonStarted;
        mouseAtoms.RightMouseButtonStartedEvent = Input.RightMouseButtonStarted;
        mouseAtoms.LeftMouseButtonCancelledEvent = Input.LeftMouseButtonCancelled;
        mouseAtoms.RightMouseButtonCancelledEvent = Input.RightMouseButtonCancelled;

        GameObject player = new GameObject();
        PlayerCamera = WithAtoms(Camera.gameObject.AddComponent<PlayerCamera>());
        PlayerCamera.Input = Input;
        PlayerCamera.FollowTransform = player.transform;
        CursorManager cursorManager = Camera.gameObject.AddComponent<CursorManager>();
        cursorManager.MouseAtoms = mouseAtoms;
        cursorManager.Input = Input;
        PlayerAnimator = player.AddComponent<PlayerAnimator>();
        PlayerAnimator.Anim = player.AddComponent<Animator>();
        PlayerAnimator.Variables = AnimationVariables;
        Health = WithAtoms(player.AddComponent<HealthComponent>());
        Health.HealthVariable.Value = 100;
        behaviours = new MonoBehaviour[] { PlayerCamera, cursorManager, PlayerAnimator, Health };

        // Input is not in behaviours, so it gets this one OnEnable and never gets Update.
        Input.SendMessage("OnEnable");
        foreach (string message in new[] { "OnValidate", "Awake", "OnEnable", "Start" })
        {
            Send(message);
        }
    }

    /// <summary>
    /// Replaces every public field of T whose type is in UnityAtoms.BaseAtoms with a new instance,
    /// so each object starts with its own events and variables.
    /// </summary>
    private static T WithAtoms<T>(T target)
    {
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType.Namespace == "UnityAtoms.BaseAtoms")
            {
                field.SetValue(target, System.Activator.CreateInstance(field.FieldType));
            }
        }
        return target;
    }

    private void Send(string message)
    {
        foreach (MonoBehaviour behaviour in behaviours)
        {
            behaviour.SendMessage(message);
        }
    }

    public void Fire(string action, InputActionPhase phase, object value) =>
        Input.InputActions.FindAction(action).Trigger(phase, value);

    // Performed for the next frame, canceled after it.
    public void Move(string action, Vector2 value)
    {
        Fire(action, InputActionPhase.Performed, value);
        movedThisFrame.Add(action);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Send("Update");
            Send("LateUpdate");
            // Moves are canceled only after Update and LateUpdate, so a delta counts for exactly
            // one frame; with a count of 0 they stay queued for the next call.
            foreach (string action in movedThisFrame)
            {
                Fire(action, InputActionPhase.Canceled, Vector2.zero);
            }
            movedThisFrame.Clear();
        }
    }

    public void Rock(Vector3 position, float radius, bool ignored)
    {
        SphereCollider rock = new GameObject().AddComponent<SphereCollider>();
        rock.transform.position = position;
        rock.radius = radius;
        if (ignored)
        {
            PlayerCamera.IgnoredColliders.Add(rock);
        }
    }

    public void Follow(Vector3 position)
    {
        GameObject target = new GameObject();
        target.transform.position = position;
        PlayerCamera.SetFollowTransform(target.transform);
    }
}
