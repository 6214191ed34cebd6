/*
 * Button handlers for the pause screen. Resume unpauses and then pops the screen. Restart and main
 * menu both call RetryFromPause and then pop. Settings hands off to the interface manager.
 */
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Components;

public class PauseHud : MonoBehaviour
{
	public GameObject settingsMenu;
    private void OnEnable()
    {
      // Turns input back on each time the pause screen is enabled.
      GetComponent<CanvasGroup>().interactable = true;
    }
    public void ResumeClicked()
    {
		RunManager.Instance.PauseGame(false);
        LevelInterfaceManager.Instance.PopScreen(); 
    }
	
	 public void RestartClicked()
	 {
		RunManager.Instance.RetryFromPause();
        LevelInterfaceManager.Instance.PopScreen();
	 }
	public void MainMenuClicked()
     {
		RunManager.Instance.RetryFromPause();
         LevelInterfaceManager.Instance.PopScreen();
     }
     public void SettingsClicked()
     {
        LevelInterfaceManager.Instance.HandleSettings();
     }

    public void CloseSkinScreen()
    {
        LevelInterfaceManager.Instance.PopScreen();
    }
}
