using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, written from the input actions asset: the maps Player1 and Player2,
/// their actions and the keys bound to them. Movement and look pass every change through, so a
/// release is performed with 0; jumping and attacking are buttons.
/// </summary>
public class PlayerControls
{
    // Player1
    private readonly InputAction m_Player1_LeftRightMovement = new InputAction("LeftRightMovement", InputActionType.PassThrough);
    private readonly InputAction m_Player1_Jumping = new InputAction("Jumping", InputActionType.Button);
    // Player2
    private readonly InputAction m_Player2_LeftRightMovement = new InputAction("LeftRightMovement", InputActionType.PassThrough);
    private readonly InputAction m_Player2_Jumping = new InputAction("Jumping", InputActionType.Button);
    private readonly InputAction m_Player2_Attack = new InputAction("Attack", InputActionType.Button);
    private readonly InputAction m_Player2_DownUpLook = new InputAction("DownUpLook", InputActionType.PassThrough);

    public PlayerControls()
    {
        m_Player1_LeftRightMovement.AddCompositeBinding("1DAxis").With("Negative", "<Keyboard>/a").With("Positive", "<Keyboard>/d");
        m_Player1_Jumping.AddBinding("<Keyboard>/w");
        m_Player2_LeftRightMovement.AddCompositeBinding("1DAxis").With("Negative", "<Keyboard>/leftArrow").With("Positive", "<Keyboard>/rightArrow");
        m_Player2_Jumping.AddBinding("<Keyboard>/upArrow");
        m_Player2_Attack.AddBinding("<Keyboard>/rightCtrl");
        m_Player2_DownUpLook.AddCompositeBinding("1DAxis").With("Negative", "<Keyboard>/downArrow").With("Positive", "<Keyboard>/upArrow");
    }

    private InputAction[] actions => new[] { m_Player1_LeftRightMovement, m_Player1_Jumping, m_Player2_LeftRightMovement, m_Player2_Jumping, m_Player2_Attack, m_Player2_DownUpLook };

    public void Enable()
    {
        foreach (InputAction action in actions) action.Enable();
    }

    public void Disable()
    {
        foreach (InputAction action in actions) action.Disable();
    }

    // Player1
    public Player1Actions @Player1 => new Player1Actions(this);
    public struct Player1Actions
    {
        private PlayerControls m_Wrapper;
        public Player1Actions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction @LeftRightMovement => m_Wrapper.m_Player1_LeftRightMovement;
        public InputAction @Jumping => m_Wrapper.m_Player1_Jumping;
    }

    // Player2
    public Player2Actions @Player2 => new Player2Actions(this);
    public struct Player2Actions
    {
        private PlayerControls m_Wrapper;
        public Player2Actions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction @LeftRightMovement => m_Wrapper.m_Player2_LeftRightMovement;
        public InputAction @Jumping => m_Wrapper.m_Player2_Jumping;
        public InputAction @Attack => m_Wrapper.m_Player2_Attack;
        public InputAction @DownUpLook => m_Wrapper.m_Player2_DownUpLook;
    }
}
