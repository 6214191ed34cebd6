using HyperCasual.Extensions;

using System;

using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing the final jump in a level segment.
    /// </summary>
    public class FinalJump : MonoBehaviour
    {
        #region Private Events

        /// <summary>
        /// Backing field for PlayerJumped; only this component raises it.
        /// </summary>
        private event EventHandler playerJumped;

        #endregion

        #region Properties

        /// <summary>
        /// Latches true once the player's body leaves the jump; nothing here sets it back to false.
        /// </summary>
        public bool PlayerLeftJump;

        #endregion

        #region Public Methods

        // Raised when the player leaves the jump.
        public event EventHandler PlayerJumped
        {
            add { this.playerJumped += value; }
            remove { this.playerJumped -= value; }
        }

        // Handler for the collision exit event, raising the 'PlayerJumped' event.
        public void OnCollisionExit(Collision other)
        {
            Debug.LogFormat("FinalJump::CollisionExit::{0}", other.rigidbody.name);

            if (other.rigidbody != Coin.Instance.Body)
            {
                return;
            }

            // The flag is set before the event is raised, so listeners already see PlayerLeftJump
            // as true.
            this.PlayerLeftJump = true;
            this.Raise(this.playerJumped);
        }

        #endregion
    }
}
