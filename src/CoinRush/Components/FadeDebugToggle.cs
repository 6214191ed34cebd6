/*
 * Debug button handler that shows or hides ToggleText and relabels the sender. The label reads
 * Fade while the text is visible and Show while it is hidden.
 */
using HyperCasual.Extensions;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class FadeDebugToggle : UnityEngine.MonoBehaviour {
        public Text ToggleText;
        public Text SenderText;

        public void PerformFadeToggle() {
            ToggleText.gameObject.SetActiveState(!ToggleText.gameObject.activeSelf);

            SenderText.text = string.Format("{0}\nDebug Toggle", ToggleText.gameObject.activeSelf ? "Fade" : "Show");
        }
    }
}
