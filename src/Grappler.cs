/*
 * Aims a grappling hook at the mouse, and a left click raycasts along that aim. A hit anchors a
 * SpringJoint on the parent rigidbody at the hit point. A miss sends the hook to full range and
 * brings it straight back. Update handles aiming, input and line drawing, and FixedUpdate pulls
 * the player toward the anchor while the right button is held. The ReturnHook coroutine removes
 * the joint and animates the hook back to its rest transform. isHookMoving blocks new shots until
 * a return finishes, and isHookAttached gates the line updates, the release and the retract.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grappler : MonoBehaviour
{
    Camera cam;
    LineRenderer lr;

    [SerializeField] private Transform pointer;
    [SerializeField] private Transform hook;
    [SerializeField] private Transform hookRestingPosition;
    [SerializeField] private LayerMask grappleMask;

    /// <summary>
    /// This is the raycast range, and it is also the length of the line on a missed shot.
    /// </summary>
    private float maxDistance = 10f;
    /// <summary>
    /// Each frame t grows by deltaTime times this value, so a return lasts about 0.25 seconds.
    /// </summary>
    private float returnSpeed = 4f;

    private float retractForce = 4000f;
    private float stopRetractDistance = 1.5f;

    private Vector3 grapplePoint;
    /// <summary>
    /// This is true while ReturnHook runs, and it prevents firing until the hook is parked again.
    /// </summary>
    private bool isHookMoving;

    private bool isHookAttached;
    private Rigidbody playerRb;
    private SpringJoint joint;

    private bool isRetracting;

    private void Awake()
    {
        cam = Camera.main; // cache reference
        lr = GetComponent<LineRenderer>();
        // The joint and the retract force act on this rigidbody, found on this object or a parent.
        playerRb = GetComponentInParent<Rigidbody>();
    }

    private void Update()
    {
        // Depth 11 sets how far in front of the camera the mouse point is projected. The next line
        // flattens z to 0, so aiming stays in the 2D plane.
        pointer.position = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 11));
        pointer.position = new Vector3(pointer.position.x, pointer.position.y, 0);

        Vector3 dir = pointer.position - transform.position;
        dir.z = 0;
        // FireGrapple uses this forward direction as its ray direction.
        transform.forward = dir.normalized;

        if (Input.GetMouseButtonDown(0) && !isHookMoving)
        {
            FireGrapple();
        }

        // The release only starts a return while attached, because a missed shot already returns
        // by itself.
        if (Input.GetMouseButtonUp(0) && isHookAttached)
        {
            StartCoroutine(ReturnHook(hook.position));
        }

        if (Input.GetMouseButtonDown(1) && isHookAttached)
        {
            isRetracting = true;
        }
        // This runs regardless of attachment, so retracting never outlives the button press.
        if (Input.GetMouseButtonUp(1))
        {
            isRetracting = false;
        }
        // The line is redrawn every frame so it follows the player while the anchor stays fixed.
        if (isHookAttached)
        {
            lr.SetPosition(0, transform.position);
            lr.SetPosition(1, grapplePoint);
        }
    }

    private void FixedUpdate()
    {
        if (isRetracting && isHookAttached)
        {
            // clone grapple point so we don't mutate original
            Vector3 target = grapplePoint;
            // The anchor is flattened to the player's z, so the pull and the distance check use
            // only x and y.
            target.z = playerRb.position.z;

            Vector3 direction = (target - playerRb.position).normalized;
            // Inside FixedUpdate, deltaTime is the fixed step. With a 0.02 step this adds 4000 ×
            // 0.02 = 80 units/s² of acceleration.
            playerRb.AddForce(direction * retractForce * Time.deltaTime, ForceMode.Acceleration);

            // stop retracting if we're close enough
            if (Vector3.Distance(playerRb.position, target) < stopRetractDistance)
            {
                isRetracting = false;
            }
        }
    }

    private void FireGrapple()
    {
        Vector3 origin = transform.position;
        Vector3 fireDir = transform.forward;

        RaycastHit hitInfo;
        // Only colliders in grappleMask within maxDistance can be hooked.
        if (Physics.Raycast(origin, fireDir, out hitInfo, maxDistance, grappleMask))
        {
            grapplePoint = hitInfo.point;

            hook.position = hitInfo.point;
            // Unparenting keeps the hook at the hit point while the player moves.
            hook.SetParent(null);
            lr.enabled = true;

            lr.SetPosition(0, origin);
            lr.SetPosition(1, grapplePoint);

            isHookAttached = true;
            // A new joint is added on every hit, and ReturnHook destroys it.
            joint = playerRb.gameObject.AddComponent<SpringJoint>();
            joint.autoConfigureConnectedAnchor = false;

            Vector3 target = grapplePoint;
            target.z = playerRb.position.z;
            joint.connectedAnchor = target;
            // maxDistance is the current gap, so the rope cannot lengthen past it. A minDistance
            // of 0 lets the player swing or pull closer freely.
            joint.maxDistance = Vector3.Distance(playerRb.position, target);
            joint.minDistance = 0f;
            joint.spring = 100f;
            joint.damper = 100f;
            joint.enableCollision = true;
        }
        else
        {
            // On a miss, the hook is placed at full range along the aim and then returned
            // immediately.
            Vector3 fakeEnd = origin + fireDir * maxDistance;
            hook.position = fakeEnd;
            hook.SetParent(null);
            lr.enabled = true;

            lr.SetPosition(0, origin);
            lr.SetPosition(1, hook.position);

            StartCoroutine(ReturnHook(fakeEnd));
        }
    }

    private IEnumerator ReturnHook(Vector3 target)
    {
        // Clearing this first stops Update from redrawing the line to the anchor and stops
        // FixedUpdate from pulling.
        isHookAttached = false;
        isHookMoving = true;

        // A miss creates no joint, so there may be none to destroy.
        if (joint != null)
        {
            Destroy(joint);
        }

        hook.SetParent(null);
        lr.enabled = true;

        float t = 0f;
        Vector3 start = hook.position;

        while (t < 1f)
        {
            // At 60 fps, t rises by about 0.067 per frame and reaches 1 after about 15 frames.
            t += Time.deltaTime * returnSpeed;

            // Lerp toward hookRestingPosition (world), not local
            hook.position = Vector3.Lerp(start, hookRestingPosition.position, t);

            lr.SetPosition(0, transform.position);
            lr.SetPosition(1, hook.position);

            yield return null; // wait one frame
        }

        // Reparenting and zeroing the local pose locks the hook onto the rest transform so it
        // follows the player again.
        hook.SetParent(hookRestingPosition);
        hook.localPosition = Vector3.zero;
        hook.localRotation = Quaternion.identity;

        lr.enabled = false;

        // Clearing this last allows the next shot.
        isHookMoving = false;

    }

}
