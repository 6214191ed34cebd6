using System;

using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing the new start segment of a level.
    /// </summary>
    public class LevelNewStartSegment : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Optional animator; it is only enabled once the run starts, so its animation waits until
        /// then.
        /// </summary>
        public Animator HandleAnimator;

        #endregion

        #region Public Methods

        // Initializes the level new start segment for the run.
        public LevelNewStartSegment InitializeForRun()
        {
            Debug.Log("LevelNewStartSegment::Initializing For Run");
            RunManager.Instance.RunStarting += this.HandleRunStarting;
            return this;
        }

        // Handler for the event when the run starting.
        private void HandleRunStarting(object sender, EventArgs args)
        {
            Debug.Log("LevelNewStartSegment::Handling Run Started");
            // Unsubscribes first, so the handler runs once per InitializeForRun call.
            RunManager.Instance.RunStarting -= this.HandleRunStarting;

            // A segment without an animator is allowed and simply skipped.
            if (this.HandleAnimator != null)
            {
                this.HandleAnimator.enabled = true;
            }
        }

        #endregion
    }
}
