/*
 * Drives an enemy coin that stays kinematic until the player coin's follow target comes within a
 * randomised distance along z. It then rolls under physics, steering either toward that target or
 * in a sine-wave slalom. Every enable restores the pose captured on first use and makes the coin
 * dormant again. A hit frees its rotation, removes its drag and stops all further steering until
 * the next reset. Each physics step reads Coin.Instance.
 */
using UnityEngine;

public class EnemyCoin : MonoBehaviour {

    public enum MovementType
    {
        Pursue,
        Slalom
    }


    public MovementType movementType;

    private Vector3 startPos;
    private Quaternion startRotation;
    public float LerpFactor = 0.4f;
    public float normalDrag = 10f;
    public float PushForce = 20f;
    public float ActivationDistance = 50f;
    public float ActivateDistanceMod;
    public float MinPersueDistance = 3f;
    /// <summary>
    /// This is ActivationDistance plus Utils.RandomMod(ActivateDistanceMod). It is drawn again on
    /// every Reset, so activation points vary from run to run.
    /// </summary>
    private float actualActivationDistance;
    private Rigidbody rb;
    public bool alive;
    private Quaternion desiredRotation = Quaternion.identity;
    public float RotateSpeed = 20f;
    public float SlalomRate = 4f;
    public float SlalomAngle = 60f;
    public Transform Graphic;
    public float currentAngle;
    private bool initialized;
    private bool hit;
    private float activationTime;
    private void OnEnable()
    {
        Reset();
    }

    /// <summary>
    /// Records the first local pose and the Rigidbody's own drag as the baseline, replacing any
    /// inspector value of normalDrag.
    /// </summary>
    public void Init()
    {
        initialized = true;
        startPos = transform.localPosition;
        startRotation = transform.localRotation;
        rb = GetComponent<Rigidbody>();
        normalDrag = rb.drag;
        rb.isKinematic = true;
    }

    /// <summary>
    /// Runs from OnEnable, so Init runs lazily on the first enable. It clears motion and restores
    /// drag. Freezing X rotation holds the body until HitObstacle removes every constraint.
    /// </summary>
    public void Reset()
    {
        if (!initialized)
        {
            Init();
        }
        transform.localPosition = startPos;
        transform.localRotation = startRotation;

        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.drag = normalDrag;

        alive = false;
        hit = false;
        actualActivationDistance = ActivationDistance + Utils.RandomMod(ActivateDistanceMod);
        rb.constraints = RigidbodyConstraints.FreezeRotationX;
    }

    private void FixedUpdate()
    {
        FixedUpdateStep();
    }

    public void FixedUpdateStep()
    {
        if (hit)
            return;

        if (!Coin.Instance.alive)
            return;
        if (!alive)
        {
            // The gap is this z minus the target's z. For example, with a distance of 50, an enemy
            // at z 120 wakes once the target passes z 70. An enemy that is already behind the
            // target wakes at once.
            if ((transform.position.z - Coin.Instance.FollowTarget.position.z) < actualActivationDistance)
            {
                 Activate();
            }
            return;
        }
        // Velocity is set directly every step. The horizontal part is PushForce along the facing
        // direction, and the vertical part is kept so that gravity still acts.
        Vector3 destPos = transform.forward * PushForce;
        destPos.y = rb.velocity.y;
        rb.velocity = destPos;
        // The spin is only visual: Graphic turns about its local X axis at RotateSpeed degrees per
        // second while the body's X rotation stays frozen.
        currentAngle += RotateSpeed * Time.fixedDeltaTime;
        Graphic.localEulerAngles = new Vector3(currentAngle, 0, 0);
        // Steering stops once the enemy is within MinPersueDistance ahead of the target or behind
        // it, so it keeps its last heading as it passes.
        if ((transform.position.z - Coin.Instance.FollowTarget.position.z) > MinPersueDistance)
        {
            if (movementType == MovementType.Pursue)
            {
                // SignedAngle about the up axis gives the yaw from world forward to the target. A
                // target straight behind along z gives ±180.
                var destYRotation = Vector3.SignedAngle(Vector3.forward, Coin.Instance.FollowTarget.position - transform.position, Vector3.up);
                desiredRotation = Quaternion.Euler(0, destYRotation, 0);
            }
            else if (movementType == MovementType.Slalom)
            {
                // The yaw swings around 180, which faces -z, by up to SlalomAngle either way. The
                // phase is timed from activation, so the swing starts at 180. With a rate of 4,
                // one cycle takes about 1.57 seconds.
                desiredRotation = Quaternion.Euler(0, 180 + SlalomAngle * Mathf.Sin((Time.time - activationTime) * SlalomRate), 0);
            }
            // Each step closes a fixed fraction of the remaining turn. For example, 0.4 × 0.02
            // closes 0.8% at a 0.02 second step, so turns ease in slowly.
            transform.rotation = Quaternion.Lerp(
                transform.rotation,
                desiredRotation,
                LerpFactor * Time.fixedDeltaTime
                );
        }
    }

    /// <summary>
    /// Stores the time used for the slalom phase, hands the body to physics and activates a Leader
    /// on the same object if one exists.
    /// </summary>
    private void Activate()
    {
        alive = true;
        activationTime = Time.time;
        rb.isKinematic = false;
        Leader l = GetComponent<Leader>();
        if (l != null)
        {
            l.Activate();
        }
    }

    /// <summary>
    /// A dormant enemy ignores hits. Setting hit makes FixedUpdateStep return early from then on,
    /// until Reset clears it.
    /// </summary>
    public void HitObstacle(GameObject obs)
    {
        if (alive)
        {
            rb.drag = 0;
            rb.constraints = RigidbodyConstraints.None;
            hit = true;
        }
    }

    /// <summary>
    /// Making the body kinematic keeps it still until the next activation after re-enabling.
    /// </summary>
    private void OnDisable()
    {
        rb.isKinematic = true;
    }

}
