using HyperCasual.PsdkSupport;

using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component for toggling between ads states.
    /// </summary>
    public class ToggleAds : MonoBehaviour
    {
        #region Properties

        public Button Button;

        #endregion

        #region Public Methods

        // Toggles the ads state.
        public void Toggle()
        {
            // Static flag, so it applies everywhere. The label shows the action a click will take:
            // "Ads Off" while ads are enabled.
            PSDKWrapper.DebugDisableAds = !PSDKWrapper.DebugDisableAds;
            this.Button.GetComponentInChildren<Text>().text = !PSDKWrapper.DebugDisableAds ? "Ads Off" : "Ads On";
        }

        #endregion

        #region Unity API

        // Called when the GameObject becomes enabled and active.
        public void OnEnable()
        {
            this.Button.GetComponentInChildren<Text>().text = !PSDKWrapper.DebugDisableAds ? "Ads Off" : "Ads On";
        }

        #endregion
    }
}
