/*
 * Keeps a static reference to the most recently awakened instance and ties the game loop together.
 * On Start it connects the joystick, and on each game reset it resets the coin, puts it back at
 * CoinStartPos and reactivates it, and resets the segments. CoinFell ends the game through
 * GameStateManager.
 */
using UnityEngine;

namespace CoinRush.Components
{
    public class GM : MonoBehaviour
    {
        public static GM Inst;

        public Transform FollowTarget;

        public Vector3 CoinStartPos = new Vector3(0, 1, 0);

        void Awake() {
            Inst = this;

			GameStateManager.ResetEvent += GameStateManager_ResetEvent;
        }

        void OnDestroy() {
			GameStateManager.ResetEvent -= GameStateManager_ResetEvent;
        }

		// Use this for initialization
		public void Start()
        {
            Joystick.Instance.Connect();
		}

        void GameStateManager_ResetEvent()
        {
            Coin.Instance.Reset();
            Coin.Instance.ResetTransform(CoinStartPos);
            Coin.Instance.Activate();

            SegmentHolder.Inst.Reset();
        }

        public void CoinFell()
        {
            GameStateManager.gameStateManager.EndGame();    
        }
    }
}
