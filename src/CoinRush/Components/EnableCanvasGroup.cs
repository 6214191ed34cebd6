using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// Guards a HUD button with its CanvasGroup: LevelInterfaceManager.EnablePauseButton makes it
    /// interactable again on resume.
    /// </summary>
    public class EnableCanvasGroup : MonoBehaviour
    {
        public CanvasGroup Group;

        public void EnableButton()
        {
            Group.interactable = true;
        }
    }
}
