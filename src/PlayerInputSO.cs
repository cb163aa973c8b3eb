using UnityEngine;
using UnityEngine.InputSystem;
using UnityAtoms.BaseAtoms;

[CreateAssetMenu(menuName = "PI/Input")]
public class PlayerInputSO :ScriptableObject
{

    public InputActionAsset InputActions;
    [Header("Alpha Num things")]
    public IntEvent AlphaNumInputEvent;
    public IntVariable AlphaNumInputVariable;
    
    [HideInInspector] public InputAction AlphaNumAction;
    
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



    void OnEnable()
    {
        AlphaNumAction = InputActions.FindAction("NumericalButton");
        AlphaNumAction.started += ProcessAlphaKeyPressed;
    }

    private void OnDisable()
    {
        AlphaNumAction.started -= ProcessAlphaKeyPressed;
        LeftShiftInputStarted.UnregisterAll();
    }

    private void ProcessAlphaKeyPressed(InputAction.CallbackContext context)
    {
        AlphaNumInputVariable.SetValue((int)context.ReadValue<float>());
    }
    
}
