// Stand-in for the Cinemachine virtual camera and its pipeline components: plain values (targets,
// lens, noise gains, follow offset, screen position); nothing moves a camera.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public abstract class CinemachineComponentBase
    {
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);
    }

    public class CinemachineComposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60f };
        private readonly List<CinemachineComponentBase> components = new List<CinemachineComponentBase>();

        /// <summary>The camera's component of kind T, made on the first request and kept.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            foreach (var component in components)
                if (component is T found) return found;
            var created = new T();
            components.Add(created);
            return created;
        }
    }
}
