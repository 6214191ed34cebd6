/*
 * Flips a skins flag, sets the button's child Text to "Skins On" or "Skins Off", and saves 1 or 0
 * under a PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleSkins : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one value, which starts false on each run.
    /// </summary>
    public static bool IsOn { get; private set; }
    public Button Button;

    public void Toggle()
    {
        IsOn = !IsOn;
        Button.GetComponentInChildren<Text>().text = !IsOn ? "Skins Off" : "Skins On";
        PlayerPrefs.SetInt("unlockedAllSkins", !IsOn ? 0 : 1);
    }

    public void OnEnable()
    {
        Button.GetComponentInChildren<Text>().text = !IsOn ? "Skins Off" : "Skins On";
    }
}
