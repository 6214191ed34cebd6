using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing the end segment of a level.
    /// </summary>
    public class LevelEndSegment : MonoBehaviour
    {
        #region Properties

        public Transform End;

        public Transform LandingTarget;

        public GameObject Wall;

        public FinalJump FinalJump;

        public PlayerTrigger CameraEnterTrigger;

        public PlayerTrigger CameraTunnelTrigger;

        public PlayerTrigger SpeedRestoreTrigger;

        public PlayerTrigger RegisterTrigger;

        public EndTunnelTrigger EndTunnel;

        #endregion
    }
}
