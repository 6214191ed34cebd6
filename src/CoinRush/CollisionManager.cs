/*
 * Routes physics contacts from ColliderTriggerReporter3D's static events to the Coin singleton and
 * to enemy components, choosing the action from the tags of both objects. Enemy contacts with the
 * player hit the coin and are logged. Enemy contacts with the player or with other enemies also
 * stop the enemy. Floor-to-detector contacts make the coin fall, and player-to-ramp collisions
 * check for landing. Accelerator triggers set the coin's accelerator on entry and clear it on
 * exit, and leaving a RampAccelerator trigger makes the coin jump.
 */
using UnityEngine;

namespace CoinRush
{
    public class CollisionManager : MonoBehaviour
    {
        bool playedEnterReg = false;

        private void Awake()
        {
            ColliderTriggerReporter3D.TriggerEnterEvent += ColliderTriggerReporter3D_TriggerEnterEvent;
            ColliderTriggerReporter3D.TriggerExitEvent += ColliderTriggerReporter3D_TriggerExitEvent;
            ColliderTriggerReporter3D.CollisionEnterEvent += ColliderTriggerReporter3D_CollisionEnterEvent;
        }

        private void OnDestroy()
        {
            ColliderTriggerReporter3D.TriggerEnterEvent -= ColliderTriggerReporter3D_TriggerEnterEvent;
            ColliderTriggerReporter3D.TriggerExitEvent -= ColliderTriggerReporter3D_TriggerExitEvent;
            ColliderTriggerReporter3D.CollisionEnterEvent -= ColliderTriggerReporter3D_CollisionEnterEvent;
        }

        /// <summary>
        /// Every branch tests the reporter's tag first and then the tag of the object it touched,
        /// so the order of the pair matters.
        /// </summary>
        private void ColliderTriggerReporter3D_CollisionEnterEvent(GameObject reporter, Collision collision)
        {
            // An enemy touching the player hits the coin and logs the enemy's name. Contacts with
            // anything other than the player or another enemy end the handler here.
            if (reporter.CompareTag("Enemy"))
            {
                if (collision.gameObject.CompareTag("Player"))
                {
                    Coin.Instance.HitObstacle(reporter);
                    Logging.SendDeltaEvent.LogObstacleInfo(reporter.name);
                }
                else if (!collision.gameObject.CompareTag("Enemy"))
                {
                    return;
                }
                // The EnemyCoin may sit on the reporting object or on one of its parents, while
                // the Follower must be on the object itself. Either, both or neither may be
                // present.
                EnemyCoin enemy = reporter.GetComponentInParent<EnemyCoin>();
                if (enemy != null)
                    enemy.HitObstacle(collision.gameObject);
                
                Follower follower = reporter.GetComponent<Follower>();
                if (follower != null)
                {
                    follower.HitObstacle(collision.gameObject);
                }
            }

            // This handles the same pairing when the player side raises the event. If both objects
            // report the contact, HitObstacle runs twice.
            if (reporter.CompareTag("Player") && collision.gameObject.CompareTag("Enemy"))
            {
                Coin.Instance.HitObstacle(collision.gameObject);
                Logging.SendDeltaEvent.LogObstacleInfo(collision.gameObject.name);
            }

            // A floor-to-detector contact may arrive as a collision here or as a trigger below,
            // and both paths call PlayFallGroundSound.
            if (reporter.CompareTag("Floor") && collision.gameObject.CompareTag("Detector"))
            {
                Coin.Instance.PlayFallGroundSound();
            }

            if(reporter.CompareTag("Player") && collision.gameObject.CompareTag("Ramp"))
            {
                // The Accelerator passed here is null when the ramp has no such component.
                Coin.Instance.CheckIfCoinHasLanded(collision.gameObject.GetComponent<Accelerator>());
            }
        }

        int fallCount;

        private void ColliderTriggerReporter3D_TriggerEnterEvent(GameObject reporter, Collider other)
        {
            if (reporter.CompareTag("Player") && other.gameObject.CompareTag("Accelerator"))
            {
                Coin.Instance.SetAccelerator(other.gameObject.GetComponent<Accelerator>());
            }
            // The floor-to-detector pairing is repeated for trigger colliders, which do not raise
            // collision events.
            if (reporter.CompareTag("Floor") && other.gameObject.CompareTag("Detector"))
            {
                fallCount++;
                Coin.Instance.PlayFallGroundSound();
                fallCount = 0;
            }
        }

        private void ColliderTriggerReporter3D_TriggerExitEvent(GameObject reporter, Collider other)
        {
            if (reporter.CompareTag("Player") && other.gameObject.CompareTag("Accelerator"))
            {
                Coin.Instance.SetAccelerator(null);
            }
            // The jump is triggered when the player leaves the RampAccelerator volume, not when it
            // enters.
            if (reporter.CompareTag("Player") && other.gameObject.CompareTag("RampAccelerator"))
            {
                Coin.Instance.Jump();
            }
        }
    }
}
