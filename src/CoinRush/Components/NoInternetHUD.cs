using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// The no-internet message. Show opens its Panel; Hide closes it, from the panel's close button
    /// or from Back through LevelInterfaceManager.CloseNoInternetHUD, and tells
    /// LevelInterfaceManager through NoInternetHudHidden. It sits on an active object so that it
    /// registers itself before the panel is first shown.
    /// </summary>
    public class NoInternetHUD : MonoBehaviour
    {
        public static NoInternetHUD Instance { get; private set; }

        public GameObject Panel;

        void Awake()
        {
            Instance = this;
            LevelInterfaceManager.CloseNoInternetHUD += Hide;
        }

        void OnDestroy()
        {
            LevelInterfaceManager.CloseNoInternetHUD -= Hide;
        }

        public static void Show()
        {
            Debug.Log("NoInternetHUD::Show");
            Instance.Panel.SetActive(true);
        }

        public void Hide()
        {
            Debug.Log("NoInternetHUD::Hide");
            Panel.SetActive(false);
            LevelInterfaceManager.Instance.NoInternetHudHidden();
        }
    }
}
