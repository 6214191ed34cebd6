using UnityEngine;

/// <summary>
/// SettingsButton, used for opening the settings via button
/// </summary>
public class SettingsButton : MonoBehaviour
{
    public void SettingsButtonClicked()
    {
       // Delegates to the interface manager so that settings open the same way from every screen.
       CoinRush.Components.LevelInterfaceManager.Instance.HandleSettings();
    }
}
