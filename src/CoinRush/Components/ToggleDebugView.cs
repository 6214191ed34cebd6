using CoinRush.Extensions;

using HyperCasual.Extensions;

using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component for toggling the debug view.
    /// </summary>
    public class ToggleDebugView : MonoBehaviour
    {
        #region Properties

        public Text SenderText;

        #endregion

        #region Public Methods

        // Toggles the debug view state.
        public void PerformToggle()
        {
            var debugManager = RunManager.Instance.GetComponent<LevelDebugManager>();
            debugManager.DebugView.SetActiveState(!debugManager.DebugView.activeSelf);
            this.SenderText.text = $"{(!debugManager.DebugView.activeSelf ? "Show" : "Hide")}\nDebug View";
        }

        #endregion
    }
}
