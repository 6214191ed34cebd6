using UnityEngine;

/// <summary>
/// PopupCloseButton, used to click on the X in the pop ups
/// </summary>
public class PopupCloseButton : MonoBehaviour {

   public void PopupCloseClicked()
    {
        // Closes whichever screen is on top of the interface stack.
        CoinRush.Components.LevelInterfaceManager.Instance.PopScreen();
    }
}
