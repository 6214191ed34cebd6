/*
 * Moves a rolling coin and turns its contacts into events. While the alive flag is set,
 * FixedUpdate steers the Rigidbody from joystick input, spins the graphics child in step with
 * forward speed, and fades obstacles behind it. Update plays the turning and rolling sounds.
 * Activate sets alive; hitting an obstacle, free falling and reaching a finish line clear it.
 * Trigger contacts with segment markers and the finish line become events for listeners, and the
 * static Instance holds whichever coin ran Awake last.
 */
using UnityEngine;
using System;
using CoinRush;
using CoinRush.Components;
using CoinRush.Components.SegmentComponents;
using CoinRush.Logging;
using CoinRush.Skins;
using HyperCasual.Extensions;
using HyperCasual.Data;
using Random = UnityEngine.Random;

public class Coin : MonoBehaviour
{
    // Settings

    public float MaxAngle = 90f;

    public float CoinRotateSpeed = 100f;

    public float CoinForwardSpeed = 10f;

    /// <summary>
    /// Fraction of the current speed removed each physics step while the coin is faster than
    /// CoinForwardSpeed.
    /// </summary>
    public float DecelDragFactor = 0.05f;

    /// <summary>
    /// Starts true, so CheckIfCoinHasLanded does nothing until Jump clears it.
    /// </summary>
    private bool coinIsLanded = true;

    /// <summary>
    /// Bound on the vertical velocity kept from physics each step, in both directions.
    /// </summary>
    public float MaxYvel = 5f;

    /// <summary>
    /// Seconds from HitObstacle until Fall raises Died.
    /// </summary>
    public float TimeUntilDeath = 0.5f;

    public float DeathVel = 2000f;

    private float turningSoundTimeMax = 2f;

    /// <summary>
    /// Latch that lets the turn sound play once per turn; it rearms when the coin points nearly
    /// straight again.
    /// </summary>
    private bool shouldTurn = true;

    // Properties

    public Rigidbody Body;

    public Transform VisibilityMarker;

    public Material FadedObstacleMaterial;

    /// <summary>
    /// Rate at which currentRatio eases toward targetRatio, scaled by the fixed timestep.
    /// </summary>
    public float AngleLerp;

    public Transform body;

    public Transform graphics;

    public Transform FollowTarget;

    public float currentGraphicAngle;

    public GameObject MaterialAndMeshHolder;

    public bool alive;

    public GameObject TrailRenderer;

    /// <summary>
    /// Steering goal, taken from the joystick's horizontal component while the mouse is held.
    /// </summary>
    public float targetRatio;

    public float currentRatio;

    public static Coin Instance { get; private set; }

    private float currentForwardSpeed;

    /// <summary>
    /// Degrees of graphics spin per unit of forward speed. With the defaults, 100 / 10 = 10, so at
    /// speed 10 the coin spins 100 degrees per second.
    /// </summary>
    private float coinRotateSpeedFactor;

    private bool coinFailed;

    /// <summary>
    /// While set, its ForwardSpeed replaces the coin's own speed on every physics step.
    /// </summary>
    public Accelerator currentAccelerator;

    private float turningSoundTime;

    public event EventHandler Died;
    
    public event EventHandler ChangedSkin;
    
    public event EventHandler Falling;
    
    public event EventHandler ReachedFinishLine;
    
    public event EventHandler<ValueArgs<GameObject>> CollidedWithObstacle;
    
    public event EventHandler<ValueArgs<Segment>> EnteringSegment;
    
    public event EventHandler<ValueArgs<Segment>> LeavingSegment;
    
    /// <summary>
    /// Captured in Awake so ResetForwardSpeed can restore it after CoinForwardSpeed is changed.
    /// </summary>
    public float OriginalForwardSpeed { get; private set; }

    void Awake()
    {
        Body = GetComponent<Rigidbody>();
        OriginalForwardSpeed = CoinForwardSpeed;
        Instance = this;
    }

    public void SetNewModelAndMaterial()
    {
        // Get mesh and material from skins manager.
        Material newMat = SkinsState.instance.skinsData.GetCurrentMaterial();
        Mesh newMesh = SkinsState.instance.skinsData.GetCurrentMesh();
        MaterialAndMeshHolder.GetComponent<MeshFilter>().mesh = newMesh;
        MaterialAndMeshHolder.GetComponent<MeshRenderer>().material = newMat;
        this.Raise(ChangedSkin);
    }

    public void ResetForwardSpeed()
    {
        CoinForwardSpeed = OriginalForwardSpeed;
        currentForwardSpeed = OriginalForwardSpeed;
        coinRotateSpeedFactor = CoinRotateSpeed / OriginalForwardSpeed;
    }

    public void Reset()
    {
        Debug.Log("Coin::Resetting::Physics");
        Body.velocity = Vector3.zero;
        Body.angularVelocity = Vector3.zero;
        // Freezes rotation again after HitObstacle released all constraints, so yaw comes only
        // from the transform set in FixedUpdateStep.
        Body.constraints =
            RigidbodyConstraints.FreezeRotationX |
            RigidbodyConstraints.FreezeRotationY |
            RigidbodyConstraints.FreezeRotationZ;
        coinRotateSpeedFactor = CoinRotateSpeed / OriginalForwardSpeed;
        currentRatio = 0;
        targetRatio = 0;
        coinFailed = false;
        ToggleTrailRenderer(true);
    }

    public void ResetTransform(Vector3 position)
    {
        Debug.Log("Coin::Resetting::Transform");
        transform.position = position;
        transform.rotation = Quaternion.identity;
    }

    public void Activate()
    {
        Debug.Log("Coin::Activating");
        alive = true;
    }

    void FixedUpdate()
    {
        FixedUpdateStep();
        FadePassedObstacles();
    }

    void FadePassedObstacles()
    {
        if (!alive) return;

        // Raycast
        var ray = new Ray(VisibilityMarker.position, Vector3.back);
        RaycastHit hit;

        var didHit = Physics.Raycast(ray, out hit);
        if (!didHit) return;

        // Enemy
        var other = hit.collider;
        if (!other.CompareTag("Enemy")) return;

        // Already faded
        var f = other.GetComponent<FadedObstacle>();
        // The FadedObstacle component is the marker that an obstacle has already been faded.
        if (f != null) return;

        // Fade.
        var renderers = other.GetComponentsInChildren<Renderer>();
        foreach (var r in renderers)
        {
            Debug.LogFormat("Fading::{0}", r.name);
            other.gameObject.AddComponent<FadedObstacle>();
            // Each renderer gets its own copy of FadedObstacleMaterial, tinted with its original
            // color at alpha 0.2.
            var alphaColor = r.sharedMaterial.color.SetAlpha(0.2f);
            var newMaterial = new Material(FadedObstacleMaterial.shader);
            newMaterial.CopyPropertiesFromMaterial(FadedObstacleMaterial);
            r.material = newMaterial;
            r.material.SetColor("_Color", alphaColor);
        }
    }

    void Update()
    {
        // Sound handling pauses while more than one interface screen is open.
        if(LevelInterfaceManager.Instance.activeScreens.Count > 1) return;

        turningSoundTime += Time.deltaTime;
        // Euler yaw is reported from 0 to 360, so a turn of -30 degrees reads as 330; this range
        // means more than 25 degrees off straight in either direction.
        if (transform.rotation.eulerAngles.y > 25 && transform.rotation.eulerAngles.y < 335)
        {
            if (shouldTurn)
            {
                SingletonLoad<SoundManager>.Instance.PlayRandomSound("CoinTurn", 2);
                SingletonLoad<SoundManager>.Instance.SetSourcePitch(0.5f);
                turningSoundTime = 0f;
                shouldTurn = false;
            }
        }
        else
        {
            SingletonLoad<SoundManager>.Instance.SetSourcePitch(1f);
        }

        // Rearms within 10 degrees of straight. The gap between 10 and 25 degrees stops the sound
        // retriggering while the yaw hovers near one threshold.
        if (transform.rotation.eulerAngles.y > 350 || transform.rotation.eulerAngles.y < 10)
        {
            shouldTurn = true;
        }

        CheckIfAliveOnGround();
    }

    public void CheckIfAliveOnGround()
    {
        RaycastHit hit;
        var ray = new Ray(transform.position, Vector3.down);
        var didHit = Physics.Raycast(ray, out hit);
        if(LevelInterfaceManager.Instance.activeScreens.Count > 1) return;
        // The rolling loop starts only when there is ground below, the coin is alive, and the
        // shared source is idle.
        if (didHit && alive && !SingletonLoad<SoundManager>.Instance.GetAudioSource().isPlaying)
        {
            SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
        }
    }
    
    void FixedUpdateStep()
    {

        if (!alive) return;

        if (InputListener.mouseDown && Joystick.Instance.Connected)
            targetRatio = Joystick.Instance.MoveVecNormal.x;
        
        // Exponential easing: with AngleLerp 5 and a 0.02 step, the factor is 0.1, so moving from
        // 0 toward 1 gives 0.1, then 0.19, then 0.271.
        currentRatio += (targetRatio - currentRatio) * Mathf.Clamp01(AngleLerp * Time.fixedDeltaTime);

        transform.rotation = Quaternion.Euler(0, currentRatio * MaxAngle, 0);
        var moveVec = transform.forward * currentForwardSpeed;
        // Keeps gravity's vertical motion but clamps it, while the horizontal velocity is replaced
        // outright.
        moveVec.y = Mathf.Clamp(Body.velocity.y, -MaxYvel, MaxYvel);
        Body.velocity = moveVec;

        RotateGraphics();

        // The new speed takes effect on the next step, because this step's velocity was already
        // set.
        currentForwardSpeed = CalculateForwardSpeed();
    }

    public void RotateGraphics()
    {
        currentGraphicAngle += coinRotateSpeedFactor * currentForwardSpeed * Time.fixedDeltaTime;
        // A single subtraction is enough, since one step adds far less than 360 degrees.
        currentGraphicAngle = currentGraphicAngle > 360 ? currentGraphicAngle - 360 : currentGraphicAngle;
        graphics.localEulerAngles = new Vector3(currentGraphicAngle, 0, 0);
    }

    private float CalculateForwardSpeed()
    {
        if (currentAccelerator != null)
        {
            return currentAccelerator.ForwardSpeed;
        }

        // Decays toward the base speed: 20 with factor 0.05 gives 19, then 18.05. A step from 10.4
        // gives 9.88, and the next step snaps it back to 10.
        if (currentForwardSpeed > CoinForwardSpeed)
        {
            return currentForwardSpeed - DecelDragFactor * currentForwardSpeed;
        }

        // Below the base speed, including a start at 0, the speed jumps straight to
        // CoinForwardSpeed.
        return CoinForwardSpeed;
    }
    
    /// <summary>
    /// All three handlers run for every trigger, and each one ignores colliders without its marker
    /// component.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        HandleFinishLine(other);
        HandleStartSegment(other);
        HandleEndSegment(other);
    }

    public void HitObstacle(GameObject entity)
    {
        // Only the first hit while alive has an effect, because alive is cleared below.
        if (!alive) return;

        SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
        SingletonLoad<SoundManager>.Instance.PlayRandomSound("HitObstacle", 4);

        CameraController.Instance.StartShakeCamera(1f, 2f);
        Body.drag = 0f;
        // Removing drag and constraints lets physics knock the coin over, pushed toward the
        // obstacle it struck.
        Body.constraints = RigidbodyConstraints.None;
        alive = false;
        var dir = entity.transform.position - transform.position;
        dir = dir.normalized;
        Body.AddForce(dir * DeathVel);
        // Died is deferred so the knock-back plays out first.
        Invoke("Fall", TimeUntilDeath);
        this.Raise(CollidedWithObstacle, new ValueArgs<GameObject>(entity));
    }

    public void SetFreeFalling()
    {
        Debug.Log("Coin::Free Falling");
        alive = false;
        // Raises Died immediately, then Falling, without a delay.
        this.Raise(Died);
        SendDeltaEvent.LogObstacleInfo(string.Empty);
        this.Raise(Falling);
    }

    public void StopCoinSound()
    {
        if (!coinFailed)
        {
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            coinFailed = true;
        }
    }

    public void Fall()
    {
        Debug.Log("Coin::Fall");
        // Clears pending invokes, so a direct call does not leave the delayed Fall to raise Died
        // again.
        CancelInvoke();
        this.Raise(Died);
    }

    public void PlayFallGroundSound()
    {
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("FallGround");
    }

    public void RegisterEntered()
    {
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("LevelFinished");
    }

    public void SetAccelerator(Accelerator accelerator = null)
    {
        currentAccelerator = accelerator;
    }

    public void CheckIfCoinHasLanded(Accelerator accelerator = null)
    {
        // Plays the landing sound once per Jump, because coinIsLanded is set again right away.
        if (coinIsLanded) return;
        coinIsLanded = true;
        SingletonLoad<SoundManager>.Instance.PlayRandomSound("Land", 3);
        SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
    }

    public void Jump()
    {
        SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("Jump");
        coinIsLanded = false;
    }

    private void HandleEndSegment(Collider other)
    {
        SegmentEnd end = other.GetComponent<SegmentEnd>();
        if (end == null) return;
        
        Segment segment = other.GetComponentInParent<Segment>();
        if (segment == null) return;

        Debug.LogFormat("Coin::Leaving Segment::{0}", segment.name);
        // Disabling the marker collider makes each segment event fire only once.
        other.enabled = false;
        this.Raise(LeavingSegment, new ValueArgs<Segment>(segment));
    }

    private void HandleStartSegment(Collider other)
    {
        SegmentStart start = other.GetComponent<SegmentStart>();
        if (start == null) return;
        
        Segment segment = other.GetComponentInParent<Segment>();
        if (segment == null) return;

        Debug.LogFormat("Coin::Entering Segment::{0}", segment.name);
        other.enabled = false;
        this.Raise(EnteringSegment, new ValueArgs<Segment>(segment));
    }

    private void HandleFinishLine(Collider other)
    {
        FinishLine fl = other.GetComponent<FinishLine>();
        if (fl == null) return;

        // Clearing alive stops steering and fading before listeners react.
        alive = false;
        this.Raise(ReachedFinishLine);
    }

    public void ToggleTrailRenderer(bool value)
    {
        TrailRenderer.SetActive(value);
    }
}
