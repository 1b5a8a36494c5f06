using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as Unity writes them from the input actions asset: the maps Player1
/// and Player2, their actions and the keys bound to them. Movement and look pass every change
/// through, so a release is performed with 0; jumping and attacking are buttons.
/// </summary>
public class PlayerControls
{
    public readonly Player1Actions Player1 = new Player1Actions();
    public readonly Player2Actions Player2 = new Player2Actions();

    public class Player1Actions
    {
        public readonly InputAction LeftRightMovement = Axis("<Keyboard>/a", "<Keyboard>/d");
        public readonly InputAction Jumping = Button("<Keyboard>/w");
    }

    public class Player2Actions
    {
        public readonly InputAction LeftRightMovement = Axis("<Keyboard>/leftArrow", "<Keyboard>/rightArrow");
        public readonly InputAction Jumping = Button("<Keyboard>/upArrow");
        public readonly InputAction Attack = Button("<Keyboard>/rightCtrl");
        public readonly InputAction DownUpLook = Axis("<Keyboard>/downArrow", "<Keyboard>/upArrow");
    }

    private InputAction[] actions => new[] { Player1.LeftRightMovement, Player1.Jumping, Player2.LeftRightMovement, Player2.Jumping, Player2.Attack, Player2.DownUpLook };

    public void Enable()
    {
        foreach (InputAction action in actions) action.Enable();
    }

    public void Disable()
    {
        foreach (InputAction action in actions) action.Disable();
    }

    private static InputAction Axis(string negative, string positive)
    {
        InputAction action = new InputAction(type: InputActionType.PassThrough);
        action.AddCompositeBinding("1DAxis").With("Negative", negative).With("Positive", positive);
        return action;
    }

    private static InputAction Button(string path)
    {
        InputAction action = new InputAction(type: InputActionType.Button);
        action.AddBinding(path);
        return action;
    }
}
