/*
 * Tells whether the device can reach the internet, from the engine's reachability, and shows the
 * game's no-internet message through LevelInterfaceManager when one exists.
 */
using CoinRush.Components;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    public class NetworkCheck : MonoBehaviour
    {
        public bool HasInternetConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public void ShowNoInternetConnectionMessage()
        {
            if (LevelInterfaceManager.Exists)
            {
                LevelInterfaceManager.Instance.ShowNoInternetConnectionMessage();
            }
        }
    }
}
