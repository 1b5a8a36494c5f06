/*
 * Turns input callbacks into public fields that movement scripts read each frame: a horizontal
 * axis as a float, and jump and attack as flags held while the button is down. The two
 * PlayerControls instances and their handlers are made only on the first enable, while every
 * enable and disable switches both instances on or off together.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager : MonoBehaviour
{
    //Player controls
    private PlayerControls p1Controls;
    private PlayerControls p2Controls;

    //PLAYER 1 CONTROLS
    public float p1Horizontal;
    public bool p1Jump;

    //PLAYER 2 CONTROLS
    public float p2Horizontal;
    public bool p2Jump;
    public bool p2Atk;
    public float p2Vertical;

    //ENABLE CONTROLS
    void OnEnable()
    {
        // The null check stops handlers from being added a second time when the component is
        // disabled and enabled again.
        if(p1Controls == null)
        {
            p1Controls = new PlayerControls();
            //LEFT RIGHT MOVEMENT
            p1Controls.Player1.LeftRightMovement.performed += i =>
            {
                // The field keeps the last value read here until the next performed callback
                // changes it.
                p1Horizontal = i.ReadValue<float>();
            };
            
            //JUMP
            p1Controls.Player1.Jumping.started += i =>
            {
                // Setting the flag on started and clearing it on canceled keeps p1Jump true for as
                // long as the button is held.
                p1Jump = true;
            };
            
            p1Controls.Player1.Jumping.canceled += i =>
            {
                p1Jump = false;
            };
        }

        if(p2Controls == null)
        {
            p2Controls = new PlayerControls();
            //LEFT RIGHT MOVEMENT
            p2Controls.Player2.LeftRightMovement.performed += i =>
            {
                p2Horizontal = i.ReadValue<float>();
            };
            
            //JUMP
            p2Controls.Player2.Jumping.started += i =>
            {
                p2Jump = true;
            };
            
            p2Controls.Player2.Jumping.canceled += i =>
            {
                p2Jump = false;
            };

            p2Controls.Player2.Attack.performed += i =>
            {
                // Attack is raised on performed rather than on started, so it turns true only once
                // the action counts as performed.
                p2Atk = true;
            };
            p2Controls.Player2.Attack.canceled += i =>
            {
                p2Atk = false;
            };

            p1Controls.Player2.DownUpLook.performed += i =>
            {
                p2Vertical = i.ReadValue<float>();
            };
        }
        // Enabling runs on every OnEnable, even though the instances are built only once.
        p1Controls.Enable();
        p2Controls.Enable();
    }

    void OnDisable()
    {
        p1Controls.Disable();
        p2Controls.Disable();
    }
}
