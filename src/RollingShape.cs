/*
 * Resets a Rigidbody shape to its stored pose on enable, starts it once the coin comes within
 * ActivationDistance along z, then sets its angular velocity around its local right axis on every
 * physics step. Nothing updates while the coin is not alive. Init needs a Rigidbody on the same
 * object.
 */
using UnityEngine;

public class RollingShape : MonoBehaviour {

    public float ActivationDistance = 40;
    public Vector3 RollDirection = new Vector3(-1, 0, 0);
    public float RollPower = 100;
    public float LerpFactor = 0.4f;
    public float MinPersueDistance = 5;
    public float vel = 4;
    public float ActivateDistanceMod;


    Vector3 startPos;
    Quaternion startRotation, desiredRotation;
    Rigidbody rb;

    bool alive, hit;
    float normalDrag;

    bool initialized;

    // Use this for initialization
    void OnEnable()
    {
        Reset();
    }

    void FixedUpdate()
    {
        FixedUpdateStep();
    }

    void Init()
    {
        initialized = true;
        startPos = transform.localPosition;
        startRotation = transform.localRotation;
        rb = GetComponent<Rigidbody>();
        // The drag value is kept so Reset can put it back after a run.
        normalDrag = rb.drag;
    }

    public void Reset()
    {
        if (!initialized) Init();
        transform.localPosition = startPos;
        transform.localRotation = startRotation;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.drag = normalDrag;
        alive = false;
        hit = false;
    }

    public void FixedUpdateStep()
    {
        // While the coin is not alive, the shape neither activates nor keeps its spin refreshed.
        if (!Coin.Instance.alive)
        {
            return;
        }
        if (!alive)
        {
            if (transform.position.z - Coin.Instance.transform.position.z < ActivationDistance)
            {
                alive = true;

            }
        }
        else
        {
            // The spin is set again each step, so collisions cannot slow it for long; its speed
            // scales with RollPower.
            rb.angularVelocity = transform.right * RollPower;
        }
    }

}
