using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents.DebugUI
{
    /// <summary>
    /// A Unity component for setting up debug camera activation.
    /// </summary>
    public class DebugCameraSetup : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Nodes are switched so only one is active; a button's list index selects the node with
        /// the same index.
        /// </summary>
        public List<GameObject> CameraNodes { get; private set; }

        public List<UnityEngine.UI.Button> CameraButtons;

        #endregion

        #region Public API

        // Initializes the debug camera setup with the given camera nodes, returns a reference to the GameObject.
        public GameObject Initialize (List<GameObject> nodes)
        {
            this.CameraNodes = nodes;

            for (var i = 0; i < this.CameraButtons.Count; i++)
            {
                // The index is copied into a local so each lambda keeps its own value instead of
                // the shared loop variable.
                var camera_index = i;
                this.CameraButtons[i].onClick.AddListener(() => this.ActivateCamera(camera_index));
            }

            return this.gameObject;
        }

        #endregion

        #region Private Methods

        // Activates the camera at the specified index with in the camera nodes.
        private void ActivateCamera(int index)
        {
            for (var i = 0; i < this.CameraNodes.Count; i++)
            {
                this.CameraNodes[i].SetActive(i == index);
            }
        }

        #endregion
    }
}
