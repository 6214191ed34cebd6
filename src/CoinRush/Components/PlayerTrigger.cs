using HyperCasual.Extensions;

using System;

using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component for handling trigger events related to an player.
    /// </summary>
    public class PlayerTrigger : MonoBehaviour
    {
        #region Private Events

        /// <summary>
        /// Backing field for Entered; only this component raises it.
        /// </summary>
        private event EventHandler entered;

        #endregion

        #region Public Methods

        // Raised when something enters the trigger.
        public event EventHandler Entered
        {
            add { this.entered += value; }
            remove { this.entered -= value; }
        }

        // Handler for the trigger enter event, raising the 'Entered' event.
        public void OnTriggerEnter(Collider other)
        {
            Debug.LogFormat("PlayerTrigger::TriggerEnter::{0}", other.name);
            this.Raise(this.entered);
        }

        #endregion
    }
}
