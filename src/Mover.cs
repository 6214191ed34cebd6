/*
 * Drives a track obstacle from its rest pose toward a target offset, rotation and scale along an
 * AnimationCurve once the followed coin comes near. Awake records every child collider's enabled
 * state. Each OnEnable calls Reset, which captures the rest pose on first use, randomizes this
 * run's offsets, activation distance, start ratio and dud flag, and restores the colliders.
 * FixedUpdate then waits for the distance trigger, plays the curve from a Timer, and holds the
 * final pose when a non-repeating timer ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mover : MonoBehaviour
{
    /// <summary>
    /// Pairs a collider with its enabled flag from Awake so Reset can restore it after activation
    /// has turned it off.
    /// </summary>
    public class ColliderState
    {
        public Collider Target;
        public bool InitialEnabled;

        public ColliderState(Collider target, bool enabled)
        {
            Target = target;
            InitialEnabled = enabled;
        }
    }
    /// <summary>
    /// Init runs once, on the first Reset, so start values hold the rest pose from before any
    /// randomization.
    /// </summary>
    bool initialized = false;
    Vector3 startPos, startRot, startScale;

    /// <summary>
    /// Randomized per run by Reset; SetPosition adds its curve offsets to these rather than to the
    /// rest pose.
    /// </summary>
    Vector3 currentStartPos, currentStartRot, currentStartScale;
    float currentActivationDistance;
    bool active, complete;

    public Vector3 RotMod;
    public Vector3 PosMod, ScaleMod;
    public Vector3 MoveStartPos, MoveEndPos;
    public Vector3 StartRotation, EndRotation;
    public Vector3 StartScale, EndScale;
    public float ActivationDistance = 6;
    public float ActivationDistMod;
    public AnimationCurve Curve;
    public bool moving;
    public bool Repeat;

    public float MoveDuration;
    public float MoveDurationMod;
    public bool Reverse;
    Timer timer;
    public float DudChance;
    public bool IsDud;
    public float StartRatio, StartRatioMod;
    public List<ColliderState> ColliderStates { get; private set; }
    public bool DisableColliderOnActivation;
    float currentStartRatio;

    // Use this for initialization
    public void Awake()
    {
        // Awake runs before OnEnable, so this list exists by the time Reset loops over it.
        ColliderStates = GenerateColliderStates();
    }

    void OnEnable()
    {
        Reset();
    }

	void FixedUpdate ()
    {
        UpdateFixedStep();
    }

    void Init()
    {
        initialized = true;
        startPos = transform.localPosition;
        startRot = transform.localEulerAngles;
        startScale = transform.localScale;
        // The Timer is added once, so it persists across pooled reuse and its handler is
        // subscribed only once.
        timer = this.gameObject.AddComponent<Timer>();
        timer.TimerComplete += Timer_TimerComplete;
    }

    void Timer_TimerComplete()
    {
        // Only a non-repeating run ends; it snaps to ratio 1 (the raw end, not Curve.Evaluate(1))
        // and sets complete so the distance check cannot reactivate it before the next Reset.
        if (active && !Repeat)
        {
            complete = true;
            active = false;
            SetPosition(1);
        }
            
    }

    public void Activate()
    {
        this.active = true;
        // The duration is varied by up to MoveDurationMod each activation, and the timer starts
        // from the randomized start ratio.
        this.timer.Reset(MoveDuration + Random.Range(-MoveDurationMod, MoveDurationMod), currentStartRatio, Repeat);
        AttemptDisableCollider();
    }

    void UpdateFixedStep()
    {
        if (!initialized) return;
        if (active)
        {
            SetPosition(Curve.Evaluate(timer.Ratio()));
        }
        else if (!complete)
        {
            // The distance is signed along z, so an object the target has already passed also
            // activates. Duds never activate and stay in their start pose.
            if (transform.position.z - Coin.Instance.FollowTarget.position.z < currentActivationDistance && !IsDud)
            {
                Activate();
            }
        }
    }

    public void Reset()
    {
        // Random.value is compared with DudChance, so 0 means never a dud and values near 1 make
        // almost every run a dud.
        IsDud = Random.value < DudChance;
        if(!initialized)Init();
        currentStartPos = startPos + new Vector3(Utils.RandomMod(PosMod.x),Utils.RandomMod(PosMod.y), Utils.RandomMod(PosMod.z));
        currentStartRot = startRot + new Vector3(Utils.RandomMod(RotMod.x), Utils.RandomMod(RotMod.y), Utils.RandomMod(RotMod.z));
        currentStartScale = startScale + new Vector3(Utils.RandomMod(ScaleMod.x), Utils.RandomMod(ScaleMod.y), Utils.RandomMod(ScaleMod.z));
        currentActivationDistance = ActivationDistance + Utils.RandomMod(ActivationDistMod);
        active = false;
        complete = false;

        currentStartRatio = StartRatio + Utils.RandomMod(StartRatioMod);
        // Places the object in its start pose at once, so it does not show last run's end pose
        // while it waits.
        SetPosition(Curve.Evaluate(currentStartRatio));
        foreach (var colliderState in ColliderStates)
        {
            colliderState.Target.enabled = colliderState.InitialEnabled;
        }
        
    }

    /// <summary>
    /// Reverse mirrors the ratio, so 0.25 becomes 0.75. With MoveStartPos zero, MoveEndPos (0,2,0)
    /// and ratio 0.5, the object sits 1 unit above currentStartPos.
    /// </summary>
    void SetPosition(float ratio)
    { 
        if (Reverse)
        {
            ratio = 1 - ratio;
        }
        transform.localPosition = currentStartPos + Vector3.Lerp(MoveStartPos, MoveEndPos, ratio);
        transform.localRotation = Quaternion.Euler(currentStartRot + Vector3.Lerp(StartRotation, EndRotation, ratio));
        transform.localScale = currentStartScale + Vector3.Lerp(StartScale, EndScale, ratio);
    }

    void AttemptDisableCollider()
    {
        if (!DisableColliderOnActivation)
        {
            return;
        }
        foreach (var colliderState in ColliderStates)
        {
            colliderState.Target.enabled = false;
        }
    }

    List<ColliderState> GenerateColliderStates()
    {
        var result = new List<ColliderState>();
        var colliders = GetComponentsInChildren<Collider>();

        foreach (var col in colliders)
        {
            result.Add(new ColliderState(col, col.enabled));
        }

        return result;
    }
}
