/*
 * Runs the end-of-level sequence for the coin. HandleCoin disconnects the joystick and starts a
 * coroutine that steers the coin to the end segment's landing target, waits for the final jump,
 * spins the coin graphics, glides it onto the marker and then pushes it forward for three seconds.
 * The end segment's triggers call handlers that switch the enter and tunnel cameras and, on speed
 * restore, reset time scale and gravity and stop the spin. ResetEndSegmentLocation later moves the
 * end segment and shifts the camera by the same offset for the next level.
 */
using UnityEngine;
using System.Collections;
using HyperCasual.Extensions;

namespace CoinRush.Components {
  public class LevelFinishManager : MonoBehaviour {
    public GameObject EnterCamera;
    public GameObject TunnelCamera;

    /// <summary>
    /// Captured once in Start so the speed-restore handler can undo the quadrupled gravity set in
    /// PrepareForNextLevel.
    /// </summary>
    public Vector3 Gravity { get; private set; }
    /// <summary>
    /// Holds the endless Rotate coroutine; it is not cleared after stopping, so StopRotation's null
    /// check only skips the case where no finish has started.
    /// </summary>
    public Coroutine RotationProcess { get; private set; }
    public RunManager Run => RunManager.Instance;

    public void Start() {
      Gravity = Physics.gravity;
      Run.RunStarting += HandleRunStarting;     
    }

    public Coroutine HandleCoin() {
      Debug.Log($"LevelFinishManager::Overriding Coin Controls");
      Joystick.Instance.Disconnect();
      return StartCoroutine(PerformFinishAnimation());  
    }

    public Coroutine ResetEndSegmentLocation() {
      return StartCoroutine(PrepareForNextLevel());
    }

    IEnumerator PerformFinishAnimation() {
      var coin = Coin.Instance;
      coin.alive = true;
      coin.targetRatio = 0;
      coin.CoinForwardSpeed = 8.5f;

      var end_segment = GetComponent<LevelLayoutManager>().EndSegment;
      // The triggers are subscribed here, so the camera, speed and register handlers only react
      // once a finish sequence has begun.
      end_segment.CameraEnterTrigger.Entered += HandleEnterCameraRequested; 
      end_segment.CameraTunnelTrigger.Entered += HandleTunnelCameraRequested; 
      end_segment.SpeedRestoreTrigger.Entered += HandleSpeedRestoreRequested; 
      end_segment.RegisterTrigger.Entered += HandleRegisterTriggerEntered; 
      var landing_marker = end_segment.LandingTarget;

      // Slides only the x position to the marker over one second while the coin keeps rolling
      // forward.
      LeanTween.moveX(coin.gameObject, landing_marker.position.x, 1);

      SoundManager.Instance.PlaySound("Jump");
      yield return new WaitUntil(()=>end_segment.FinalJump.PlayerLeftJump);
      Debug.Log($"LevelFinishManager::Player Jumped");

      SoundManager.Instance.StopSound("CoinRoll");
      coin.alive = false;

      RotationProcess = StartCoroutine(Rotate());
      SoundManager.Instance.PlaySound("Tunnel");     
      yield return StartCoroutine(PerformLanding(landing_marker));
      // Carries 60% of the landing velocity onward, e.g. (0, -5, 20) becomes (0, -3, 12), whose y
      // is then replaced each frame by the body's own.
      yield return StartCoroutine(ApplyVelocity(coin.Body.velocity * 0.6f));

      Debug.Log($"LevelFinishManager::Sequence Completed");
    }

    void HandleSpeedRestoreRequested (object sender, System.EventArgs args) {
      Time.timeScale = 1;
      Physics.gravity = Gravity;
      StopRotation();
      Coin.Instance.ResetForwardSpeed();
      GetComponent<LevelLayoutManager>().SetCurrentSegmentIndex(-1);
    }

    void HandleRegisterTriggerEntered (object sender, System.EventArgs args) {
      SoundManager.Instance.PlayConflictingSound("EnterRegister");
    }

    void HandleTunnelCameraRequested(object sender, System.EventArgs args) {  
      EnterCamera.SetActiveState(false);
      TunnelCamera.SetActiveState(true);    
    }

    void HandleEnterCameraRequested(object sender, System.EventArgs args) {    
      EnterCamera.SetActiveState(true);
    }

    IEnumerator PrepareForNextLevel() {
      //Reseting camera
      var camera_manager = GetComponent<LevelCamaraManager>();  
      camera_manager.ResetVirtualCameras();

      var end_segment = GetComponent<LevelLayoutManager>().EndSegment;
      var coin = Coin.Instance;

      var initial_position = coin.transform.position;
      // Stays quadrupled until the speed-restore trigger puts back the cached Gravity.
      Physics.gravity *= 4;
      coin.CoinForwardSpeed = coin.OriginalForwardSpeed * 0.55f;
      coin.transform.parent = end_segment.transform;

      // Cancels End's local offset, putting End at the world origin when the segment is unrotated
      // and unscaled.
      end_segment.transform.position = -end_segment.End.localPosition;

      // The coin was parented to the segment and moved with it, so this is the shift the camera
      // must copy to keep its framing.
      var diff = coin.transform.position - initial_position;

      camera_manager.MainCamera.transform.position += diff;

      // Time scale and unparenting wait one frame after the move.
      yield return null;
      Time.timeScale = 1;

      coin.transform.parent = null;

      GetComponent<LevelCamaraManager>().InitializeCameras(); 
    }

    IEnumerator PerformLanding(Transform landing_marker) {
      Debug.Log($"LevelFinishManager::Performing Landing");

      var coin = Coin.Instance;
      var body = coin.Body;

      body.useGravity = false;
      var magnitude = body.velocity.magnitude;
      // Target keeps the current speed but points at the marker.
      var velocity = (landing_marker.position - coin.transform.position).normalized * magnitude;

      var direction = landing_marker.position - coin.transform.position;

      // Steers until the marker is less than one unit ahead in z; at 60 fps the lerp factor is
      // about 0.17 per frame.
      while(direction.z > 1) {
        body.velocity = Vector3.Lerp(body.velocity, velocity, Time.deltaTime * 10);
        velocity = (landing_marker.transform.position - coin.transform.position).normalized * magnitude;
        direction = landing_marker.position - coin.transform.position;
        yield return null;
      }
      
      // Snaps exactly onto the marker and clears rotation before gravity is turned back on.
      coin.transform.SetGlobalPosition(landing_marker.position);
      coin.transform.rotation = Quaternion.identity;

      body.useGravity = true;
      yield break;
    }

    IEnumerator ApplyVelocity(Vector3 velocity) {
      Debug.Log($"LevelFinishManager::Applying Velocity");
      var duration = 3f;

      while(duration > 0) {
        // Keeps the body's vertical speed so gravity still acts and only the horizontal motion is
        // forced.
        velocity.y = Coin.Instance.Body.velocity.y;
        Coin.Instance.Body.velocity = velocity;
        duration -= Time.deltaTime;
        yield return null;
      }
    }

    void DisableCameras() {
      EnterCamera.SetActiveState(false);
      TunnelCamera.SetActiveState(false);
    }

    IEnumerator Rotate() {
      Debug.Log($"LevelFinishManager::Rotating");
      while (true) {
        Coin.Instance.RotateGraphics();
        yield return null;
      }
    }

    void StopRotation() {
      if(RotationProcess == null) {
        return;
      }

      Debug.Log($"LevelFinishManager::Stopping Rotation Process");
      StopCoroutine(RotationProcess);
    }

    void HandleRunStarting (object sender, System.EventArgs args) {
      DisableCameras();
    }
  }
}
