/*
 * Bridges the Input System to atom variables and events. On enable it looks up named actions in
 * the assigned action asset and subscribes handlers to them. The handlers write button,
 * mouse-delta, scroll and digit-key values into shared variables and raise press and release
 * events. PlayerCamera and CursorManager read these variables, so the order in which a handler
 * sets a flag and raises an event decides what listeners see.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityAtoms.BaseAtoms;

[CreateAssetMenu(menuName = "PI/Input")]
public class PlayerInputSO :ScriptableObject
{

    /// <summary>
    /// OnEnable searches this asset by name, and the hidden InputAction fields are filled from it.
    /// </summary>
    public InputActionAsset InputActions;
    [Header("Alpha Num things")]
    public IntEvent AlphaNumInputEvent;
    public IntVariable AlphaNumInputVariable;
    
    [HideInInspector] public InputAction AlphaNumAction;
    [HideInInspector] public InputAction LeftMouseButtonAction;
    [HideInInspector] public InputAction RightMouseButtonAction;
    [HideInInspector] public InputAction MouseDeltaAction;
    [HideInInspector] public InputAction MouseScrollAction;
    
    [Header("Keyboard Variables")] public Vector2Variable FlatMovementVariable;
    public Vector2Event MovementInputCancelled;

    public BoolVariable MovementInputActive;
    public BoolVariable JumpVariable;
    
    public FloatEvent LeftShiftInputStarted;
    public FloatEvent LeftShiftInputCancelled;
    public FloatEvent LeftCtrlInputStarted;
    public FloatEvent LeftCtrlInputCancelled;

    [Header("Mouse Variables")] public Vector2Variable MousePositionVariable;
    public Vector2Variable MouseDeltaVariable;
    
    public BoolVariable LeftMouseButtonDownVariable;
    public BoolVariable RightMouseButtonDownVariable;
    public Vector2Variable MouseScrollVariable;

    [Header("Keyboard Events")] public FloatEvent JumpInputStarted;
    public FloatEvent JumpInputCancelled;
    public Vector2Event MovementInputStarted;


    [Header("Mouse Events")] public FloatEvent LeftMouseButtonStarted;
    public FloatEvent LeftMouseButtonCancelled;
    public FloatEvent RightMouseButtonStarted;
    public FloatEvent RightMouseButtonCancelled;



    /// <summary>
    /// Runs when the asset is loaded or enabled. Each name passed to FindAction must exist in
    /// InputActions, because a missing action returns null and the subscription that follows then
    /// throws.
    /// </summary>
    void OnEnable()
    {
        AlphaNumAction = InputActions.FindAction("NumericalButton");
        AlphaNumAction.started += ProcessAlphaKeyPressed;
        LeftMouseButtonAction = InputActions.FindAction("LeftMouseButton");
        LeftMouseButtonAction.started += ProcessLeftMouseButtonStarted;
        LeftMouseButtonAction.canceled += ProcessLeftMouseButtonCancelled;
        RightMouseButtonAction = InputActions.FindAction("RightMouseButton");
        RightMouseButtonAction.started += ProcessRightMouseButtonStarted;
        RightMouseButtonAction.canceled += ProcessRightMouseButtonCancelled;
        MouseDeltaAction = InputActions.FindAction("MouseDelta");
        MouseDeltaAction.performed += ProcessMouseDelta;
        MouseDeltaAction.canceled += ProcessMouseDelta;
        MouseScrollAction = InputActions.FindAction("MouseScroll");
        MouseScrollAction.performed += ProcessMouseScroll;
        MouseScrollAction.canceled += ProcessMouseScroll;
    }

    /// <summary>
    /// Removes exactly the handlers added in OnEnable, then clears every listener on the left-shift
    /// start event.
    /// </summary>
    private void OnDisable()
    {
        AlphaNumAction.started -= ProcessAlphaKeyPressed;
        LeftMouseButtonAction.started -= ProcessLeftMouseButtonStarted;
        LeftMouseButtonAction.canceled -= ProcessLeftMouseButtonCancelled;
        RightMouseButtonAction.started -= ProcessRightMouseButtonStarted;
        RightMouseButtonAction.canceled -= ProcessRightMouseButtonCancelled;
        MouseDeltaAction.performed -= ProcessMouseDelta;
        MouseDeltaAction.canceled -= ProcessMouseDelta;
        MouseScrollAction.performed -= ProcessMouseScroll;
        MouseScrollAction.canceled -= ProcessMouseScroll;
        LeftShiftInputStarted.UnregisterAll();
    }

    /// <summary>
    /// The action's float value is truncated to an int, so 2.0 becomes 2 and 2.9 would also become
    /// 2.
    /// </summary>
    private void ProcessAlphaKeyPressed(InputAction.CallbackContext context)
    {
        AlphaNumInputVariable.SetValue((int)context.ReadValue<float>());
    }

    /// <summary>
    /// The down flag is set before the event is raised, so listeners reacting to the press already
    /// see the button as held.
    /// </summary>
    private void ProcessLeftMouseButtonStarted(InputAction.CallbackContext context)
    {
        LeftMouseButtonDownVariable.SetValue(true);
        LeftMouseButtonStarted.Raise(context.ReadValue<float>());
    }

    // Raised while still down, so that CursorManager puts the cursor back.
    private void ProcessLeftMouseButtonCancelled(InputAction.CallbackContext context)
    {
        LeftMouseButtonCancelled.Raise(context.ReadValue<float>());
        LeftMouseButtonDownVariable.SetValue(false);
    }

    private void ProcessRightMouseButtonStarted(InputAction.CallbackContext context)
    {
        RightMouseButtonDownVariable.SetValue(true);
        RightMouseButtonStarted.Raise(context.ReadValue<float>());
    }

    /// <summary>
    /// Uses the same order as the left-button release: raise the event first, then clear the flag.
    /// </summary>
    private void ProcessRightMouseButtonCancelled(InputAction.CallbackContext context)
    {
        RightMouseButtonCancelled.Raise(context.ReadValue<float>());
        RightMouseButtonDownVariable.SetValue(false);
    }

    /// <summary>
    /// This handler is bound to both performed and canceled. On cancel the value read is zero, so
    /// the variable returns to zero when the mouse stops instead of keeping the last delta.
    /// </summary>
    private void ProcessMouseDelta(InputAction.CallbackContext context)
    {
        MouseDeltaVariable.SetValue(context.ReadValue<Vector2>());
    }

    /// <summary>
    /// As with the delta, a cancel resets the scroll to zero, which stops PlayerCamera from
    /// applying the last scroll every frame.
    /// </summary>
    private void ProcessMouseScroll(InputAction.CallbackContext context)
    {
        MouseScrollVariable.SetValue(context.ReadValue<Vector2>());
    }
    
}
