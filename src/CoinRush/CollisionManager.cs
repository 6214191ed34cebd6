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
        /// Every branch tests arg1's tag first and then the tag of arg2's object, so the order of
        /// the pair matters.
        /// </summary>
        private void ColliderTriggerReporter3D_CollisionEnterEvent(GameObject arg1, Collision arg2)
        {
            // An enemy touching the player hits the coin and logs the enemy's name. Contacts with
            // anything other than the player or another enemy end the handler here.
            if (arg1.CompareTag("Enemy"))
            {
                if (arg2.gameObject.CompareTag("Player"))
                {
                    Coin.Instance.HitObstacle(arg1.gameObject);
                    Logging.SendDeltaEvent.LogObstacleInfo(arg1.gameObject.name);
                }
                else if (!arg2.gameObject.CompareTag("Enemy"))
                {
                    return;
                }
                // The EnemyCoin may sit on the reporting object or on one of its parents, while
                // the Follower must be on the object itself. Either, both or neither may be
                // present.
                EnemyCoin enemy = arg1.gameObject.GetComponentInParent<EnemyCoin>();
                if (enemy != null)
                    enemy.HitObstacle(arg2.gameObject);
                
                Follower follower = arg1.gameObject.GetComponent<Follower>();
                if (follower != null)
                {
                    follower.HitObstacle(arg2.gameObject);
                }
            }

            // This handles the same pairing when the player side raises the event. If both objects
            // report the contact, HitObstacle runs twice.
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("Enemy"))
            {
                Coin.Instance.HitObstacle(arg2.gameObject);
                Logging.SendDeltaEvent.LogObstacleInfo(arg2.gameObject.name);
            }

            // A floor-to-detector contact may arrive as a collision here or as a trigger below,
            // and both paths call Fall2.
            if (arg1.CompareTag("Floor") && arg2.gameObject.CompareTag("Detector"))
            {
                Coin.Instance.Fall2();
            }

            if(arg1.CompareTag("Player") && arg2.gameObject.CompareTag("Ramp"))
            {
                // The Accelerator passed here is null when the ramp has no such component.
                Coin.Instance.CheckIfCoinHasLanded(arg2.gameObject.GetComponent<Accelerator>());
            }
        }

        int fallCount;

        private void ColliderTriggerReporter3D_TriggerEnterEvent(GameObject arg1, Collider arg2)
        {
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("Accelerator"))
            {
                Coin.Instance.SetAccelerator(arg2.gameObject.GetComponent<Accelerator>());
            }
            // The floor-to-detector pairing is repeated for trigger colliders, which do not raise
            // collision events.
            if (arg1.CompareTag("Floor") && arg2.gameObject.CompareTag("Detector"))
            {
                fallCount++;
                Coin.Instance.Fall2();
                fallCount = 0;
            }
        }

        private void ColliderTriggerReporter3D_TriggerExitEvent(GameObject arg1, Collider arg2)
        {
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("Accelerator"))
            {
                Coin.Instance.SetAccelerator(null);
            }
            // The jump is triggered when the player leaves the RampAccelerator volume, not when it
            // enters.
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("RampAccelerator"))
            {
                Coin.Instance.Jump();
            }
        }
    }
}
