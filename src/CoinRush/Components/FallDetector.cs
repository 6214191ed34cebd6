/*
 * Each frame while the Coin is alive, a downward raycast checks for ground and two timers run:
 * time with nothing below and time moving downward. Either timer passing its max puts the Coin
 * into free fall.
 */
using UnityEngine;

namespace CoinRush.Components {
    public class FallDetector : MonoBehaviour {
        public float TimeWithNoGroundMax;
        public float FallTimeMax;
        public float TimeFalling;

        public float TimeWithNoGround { get; private set; } = 0;
        public Coin Coin { get; private set; }

        public void Awake() {
            Coin = GetComponent<Coin>();
        }

        public void Update() {
            if (!Coin.alive) return;

            var ray = new Ray(transform.position, Vector3.down);
            // The raycast has no distance limit, so any collider anywhere below counts as ground.
            var onGround = Physics.Raycast(ray, out _);

            // timer while feet are off the ground
            if (onGround) {
                TimeWithNoGround = 0;
                TimeFalling = 0;
                return;
            } else {
                TimeWithNoGround += Time.deltaTime;
                if (TimeWithNoGround > TimeWithNoGroundMax) {
                    Coin.SetFreeFalling();
                    return;
                } else if (TimeWithNoGround > 0.3f) {
                    Coin.StopCoinSound();
                }
            }

            // timer while falling
            if (Coin.Body.velocity.y >= 0) {
                TimeFalling = 0;
            } else {
                TimeFalling += Time.deltaTime;
                if (TimeFalling < FallTimeMax) return;
                Coin.SetFreeFalling();
            }
        }
    }
}
