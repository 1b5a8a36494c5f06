/*
 * Gives the second player a hammer with a 0.7-second cooldown. Pressing attack while holding down
 * makes an explosion jump, but only when grounded. Otherwise a short raycast destroys Breakable
 * objects and launches any Player it strikes. Both actions play the attack effect. A player that
 * gets hit has its PlayerMovement put in staticMode for half a second during the boost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hammer : MonoBehaviour
{

    [SerializeField] private Transform hammer;
    [SerializeField] private InputManager inputManager;
    [SerializeField] private ParticleSystem atkFx;
    [SerializeField] private Transform hitPos;
    private float atkTimer;
    [SerializeField] private Rigidbody rb;

    [SerializeField] private Transform specialJumpExploPos;

    [SerializeField] private PlayerMovement playerMovement;

    [SerializeField] private LayerMask layerMask;

    private float atkTime = 0.7f;

    private float specialJumpForce = 4000;

    private float playerBoostForce = 5000;

    private void Start()
    {
        atkTimer = atkTime;
    }

    private void Update()
    {
        // The cooldown restarts after any press, even when SpecialJump does nothing because the
        // player is airborne.
        if (atkTimer <= 0)
        {
            if (inputManager.p2Atk)
            {

                if (inputManager.p2Vertical < 0)
                {
                    SpecialJump();
                }
                else
                {
                    Attack();
                }

                atkTimer = atkTime;

            }
        }
        else
        {
            atkTimer -= Time.deltaTime;
        }
    }

    private void Attack()
    {
        Vector3 rayDirection = hitPos.up;
        // The 2-unit ray uses hitPos.up when facing forward and its opposite otherwise.
        if (!playerMovement.lookingForward)
        {
            rayDirection = -hitPos.up;
        }

        RaycastHit hitInfo;
        if (Physics.Raycast(hitPos.position, rayDirection, out hitInfo, 2f, layerMask))
        {
            if (hitInfo.collider.gameObject.CompareTag("Breakable"))
            {
                Destroy(hitInfo.collider.gameObject);
            }

            if (hitInfo.collider.gameObject.CompareTag("Player"))
            {
                StartCoroutine(BoostPlayer(hitInfo.collider.gameObject, rayDirection));
            }
        }


        atkFx.gameObject.SetActive(true);
        atkFx.Play();
    }

    private void SpecialJump()
    {
        if (playerMovement.IsGrounded())
        {
            // The force falls off with distance from specialJumpExploPos within a radius of 10.
            rb.AddExplosionForce(specialJumpForce, specialJumpExploPos.position, 10);

            atkFx.gameObject.SetActive(true);
            atkFx.Play();
        }
    }


    private IEnumerator BoostPlayer(GameObject player, Vector3 dir)
    {
        PlayerMovement playerMovement = player.GetComponent<PlayerMovement>();
        // staticMode is set before the force is applied and cleared 0.5 seconds later, so the hit
        // player's own movement handling can react during the launch.
        playerMovement.staticMode = true;


        player.GetComponent<Rigidbody>().AddExplosionForce(playerBoostForce, hitPos.position, 10);


        yield return new WaitForSeconds(0.5f);

        playerMovement.staticMode = false;
    }


}
