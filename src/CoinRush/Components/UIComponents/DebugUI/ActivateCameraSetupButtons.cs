using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents.DebugUI
{
    /// <summary>
    /// A Unity component for activating camera setup buttons.
    /// </summary>
    public class ActivateCameraSetupButtons : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Static, so the on/off state is shared by every instance and outlives this component.
        /// </summary>
        public static bool Active { get; private set; }

        public Button Button { get; private set; }

        #endregion


        #region Unity API

        // Called when the GameObject is initialized.
        public void Awake()
        {
            // The button is cached here; OnEnable reads it, which relies on Awake running first.
            this.Button = this.GetComponent<Button>();
            this.Button.onClick.AddListener(this.ToggleState);
        }

        // Called when the GameObject becomes enabled and active.
        public void OnEnable()
        {
            this.Button.GetComponent<Image>().color = !ActivateCameraSetupButtons.Active ? Color.white : Color.yellow;
        }

        #endregion

        #region Private Methods

        // Toggles the state of camera setup button activation.
        private void ToggleState()
        {
            ActivateCameraSetupButtons.Active = !ActivateCameraSetupButtons.Active;
            this.Button.GetComponent<Image>().color = !ActivateCameraSetupButtons.Active ? Color.white : Color.yellow;
        }

        #endregion
    }
}
