/*
 * Applies tuned camera settings to a Cinemachine virtual camera and plays a fading screen shake
 * through its Perlin noise component. StartShakeCamera records a strength, a duration and a start
 * time. Update then scales amplitude and frequency down linearly to zero over that duration and
 * ends the shake. At any time outside a shake, Update holds both gains at zero.
 */
using Cinemachine;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake without a null check, so the last camera to wake becomes the instance.
    /// </summary>
    public static CameraController Instance;
    public CinemachineVirtualCamera cinemachineVirtualCamera;
    public CinemachineBasicMultiChannelPerlin noise;

    bool shaking = false;
    float currentFactor = 1;
    float currentDuration = 0;
    float shakeStartTime = 0;
    public float shakeAmplitude = 1;
    public float shakeFrequency = 6; //freq of the shake

    void Awake()
    {
        Instance = this;
        // Fetched once here; the virtual camera needs this noise component at Awake.
        noise = cinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    }


    public void SetParams()
    {
        cinemachineVirtualCamera.m_Lens.FieldOfView = DataHolder.Data.CameraFOV;
        // Reads the lens, follow offset and screen position from DataHolder.Data, so any change
        // made there later needs this method called again.
        cinemachineVirtualCamera.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3(DataHolder.Data.CameraXpos, DataHolder.Data.CameraYpos, DataHolder.Data.CameraZpos);


        cinemachineVirtualCamera.GetCinemachineComponent<CinemachineComposer>().m_ScreenX = DataHolder.Data.playerX;
        cinemachineVirtualCamera.GetCinemachineComponent<CinemachineComposer>().m_ScreenY = DataHolder.Data.playerY;
    }

    // Update is called once per frame
    void Update()
    {
        if (shaking)
        {
            //get the point I am in the shake effect depending on the time
          float pointInTime = Mathf.Clamp01((Time.time - shakeStartTime) / currentDuration);
      

            // Clamp01 pins elapsed time to 1 at the end, so this check ends the shake on the first
            // frame past the duration.
            if (pointInTime == 1)
            {
                EndShakeCamera();
            }
            else
            {
                //calculate current factor depending on the point of the shake effect
                float trauma = currentFactor * (1 - pointInTime);
                // For factor 2, duration 0.5, at 0.25 s: pointInTime 0.5, trauma 1, amplitude 1,
                // frequency 6 with default settings.
                noise.m_AmplitudeGain = shakeAmplitude * trauma;
                noise.m_FrequencyGain = shakeFrequency * trauma;

            }
        }
        else
        {
            noise.m_AmplitudeGain = 0;
            noise.m_FrequencyGain = 0;
        }
    }

    public void StartShakeCamera(float factor, float duration)
    {
        // A new call replaces any shake in progress and starts again from full strength.
        currentDuration = duration;
        currentFactor = factor;
        shakeStartTime = Time.time;
        //start shake
        shaking = true;
    }

    public void EndShakeCamera()
    {
        shaking = false;

    }
}
