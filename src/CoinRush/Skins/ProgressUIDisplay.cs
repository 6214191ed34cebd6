/*
 * Shows a current/total count as formatted text and as an image fill fraction, without saving
 * anything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Skins
{
    public class ProgressUIDisplay : MonoBehaviour
    {
        //this  progress is only ui we are not saving it
        public Text uiText;
        public Image fillImage;
        private int _total;
        private int _current;
        public string format = "{0}/{1}";

        public void Set(int current, int total)
        {
            _total = total;
            _current = current;
            uiText.text = string.Format(format, current, total);
            // Multiplying by 1f forces float division, so 3 and 10 give 0.3 rather than integer 0.
            fillImage.fillAmount = (current * 1f) / total;
        }
        private void OnEnable()
        {
            // Every enable shows fixed 3/10 values, replacing whatever Set showed before.
            Set(3, 10);
        }
    }
}
