using CoinRush.Components;
using CoinRush.Logging;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// The game's rate-us popup, pushed by LevelInterfaceManager.HandleRateUs. Back closes it,
    /// reports it with FromLocation and the choice, and hands on to RunManager.HandleRateUsClosed.
    /// FromLocation goes back to the default after each report, and after each SDK rate-us request
    /// (RateUsService sets "settingsMenu" for the SDK's own dialog, which is not this popup).
    /// </summary>
    public class RateUsHud : MonoBehaviour
    {
        public const string DefaultLocation = "levelCompleted";

        public static string FromLocation = DefaultLocation;

        public void BakcButtonClicked()
        {
            Close("back");
        }

        private void Close(string result)
        {
            Debug.LogFormat("RateUsHud::Closed::{0}::{1}", FromLocation, result);
            LevelInterfaceManager.Instance.PopScreen();
            SendDeltaEvent.PopupClosed(FromLocation, result);
            FromLocation = DefaultLocation;
            RunManager.Instance.HandleRateUsClosed();
        }
    }
}
