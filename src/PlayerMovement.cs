/*
 * Moves one player's Rigidbody using input from the shared InputManager. Update handles jumps with
 * coyote time and a jump buffer, and FixedUpdate sets walking speed and turns the model to face
 * its direction.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private InputManager inputManager;

    private Rigidbody rb;

    [SerializeField] private Transform modelTransform;
    public bool lookingForward;

    public float jumpForce = 5f;

    private float walkSpeed;
    public LayerMask groundLayer;
    public Transform groundCheck;
    private float groundCheckRadius = 0.1f;
    private float coyoteTime = 0.2f;
    private float coyoteTimer;

    private float jumpBuffer = 0.2f;
    private float jumpBufferTimer;

    private bool jump;
    private float horizontal;
    public bool staticMode;

    void Awake()
    {
        lookingForward = true;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {  
        // Any object name other than Player1 or Player2 leaves input at false and zero, and
        // walkSpeed at zero.
        if(gameObject.name == "Player1")
        {
            jump = inputManager.p1Jump;
            horizontal = inputManager.p1Horizontal;
            walkSpeed = 12.5f;
        }
        else if(gameObject.name == "Player2")
        {
            jump = inputManager.p2Jump;
            horizontal = inputManager.p2Horizontal;
            walkSpeed = 10.0f;
        }

        if(IsGrounded())
        {
            // Touching ground refills the timer, so a jump is still allowed for 0.2 seconds after
            // stepping off a ledge. At 60 fps that is about 12 frames.
            coyoteTimer = coyoteTime;
        }
        else
        {
            coyoteTimer -= Time.deltaTime;
        }

        if(jump)
        {
            // A press made up to 0.2 seconds before landing still jumps once the player is
            // grounded.
            jumpBufferTimer = jumpBuffer;
        }
        else
        {
            jumpBufferTimer -= Time.deltaTime;
        }

        if(coyoteTimer > 0f && jumpBufferTimer > 0f)
        {
            // Only the y velocity is replaced and z is forced to zero.
            rb.velocity = new Vector3(rb.velocity.x, jumpForce, 0.0f);
            // Clearing the buffer and the coyote timer stops several jumps inside one window. A held
            // button jumps again on landing.
            jumpBufferTimer = 0f;
            coyoteTimer = 0f;
        }
    }

    void Flip()
    {
        // The model is mirrored by flipping its y scale, not its x scale.
        modelTransform.localScale = new Vector3(modelTransform.localScale.x, modelTransform.localScale.y*-1f, modelTransform.localScale.z);
        lookingForward = !lookingForward;
    }

    void FixedUpdate()
    {
        if(!staticMode)
        {
            // staticMode blocks only this velocity write, so the model still flips with input.
            rb.velocity = new Vector3(horizontal*walkSpeed, rb.velocity.y, 0.0f);
        }

        if(!lookingForward && horizontal > 0)
        {
            Flip();
        }
        if(lookingForward && horizontal < 0)
        {
            Flip();
        }
    }

    public bool IsGrounded()
    {
        // The player counts as grounded if any groundLayer collider overlaps a 0.1-radius sphere
        // at groundCheck.
        return Physics.CheckSphere(groundCheck.position, groundCheckRadius, groundLayer);
    }
}
