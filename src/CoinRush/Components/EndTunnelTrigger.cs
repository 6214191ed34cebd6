using HyperCasual.Extensions;

using System;

using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component for handling trigger events related to an end tunnel.
    /// </summary>
    public class EndTunnelTrigger : MonoBehaviour
    {
        #region Private Events

        /// <summary>
        /// Backing field for Entered; kept private so only this component can raise it.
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
            Debug.LogFormat("EndTunnelTrigger::TriggerEnter::{0}", other.name);
            this.Raise(this.entered);
        }

        #endregion
    }
}
