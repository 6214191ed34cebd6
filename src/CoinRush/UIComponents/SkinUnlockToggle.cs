/*
 * Flips one static on/off flag shared by every instance and shows it as On or Off on the button's
 * child text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.UIComponents
{
    public class SkinUnlockToggle: MonoBehaviour
    {
        public static bool IsOn { get; private set; }

        public Button Button;
        
        public void Toggle()
        {
            IsOn = !IsOn;
            Button.GetComponentInChildren<Text>().text = !IsOn ? "Off" : "On";
        }

        public void OnEnable()
        {
            // Refreshes the label on enable, since another instance may have flipped the shared
            // flag meanwhile.
            Button.GetComponentInChildren<Text>().text = !IsOn ? "Off" : "On";
        }
    }
}
