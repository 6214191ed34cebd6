/*
 * Decides whether a store-rating prompt may appear and opens it. A level counts only when it
 * equals the current level in the LevelFunnelManager on RunManager and rateUsData marks it as a
 * satisfaction point. On iPhone the prompt goes straight to PSDKWrapper. On other platforms
 * RunManager's own popup is shown at most once, tracked in the static DidSeePopup flag. The
 * settings path skips these checks and needs only a network connection.
 */
using UnityEngine;
using HyperCasual.PsdkSupport;
using HyperCasual.RateUs;
namespace HyperCasual.RateUs
{
    public class RateUsService : MonoBehaviour
    {
        /// <summary>
        /// Static, so it lasts for the whole app session and is shared by every instance, not saved
        /// per scene.
        /// </summary>
        public static bool DidSeePopup;
        /// <summary>
        /// Gates RequestRateUs; nothing in this class sets it.
        /// </summary>
        public static bool ShouldShowRateusPopup;

        public RateUsData rateUsData;
        public static RateUsService Instance;

        void Awake()
        {
            // The first instance to wake stays the singleton; later copies keep running but never
            // replace it.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public bool ReachedSatisfactionPoint(int level)
        {
            int levelNumber = CoinRush.Components.RunManager.Instance.GetComponent<CoinRush.Components.LevelFunnelManager>().LevelList.CurrentLevel;
            // A level other than the current one is never a satisfaction point, even if rateUsData
            // lists it.
            if (level == levelNumber)
            {
                return rateUsData.IsSatisfactionPoint(level);
            }
            return false;
        }

        public bool WillShowRateUsPopup()
        {
            int levelNumber = CoinRush.Components.RunManager.Instance.GetComponent<CoinRush.Components.LevelFunnelManager>().LevelList.CurrentLevel;

            if (ReachedSatisfactionPoint(levelNumber))
            {
                // iPhone always reports true here and ignores DidSeePopup, leaving any limit to
                // PSDKWrapper.RequestRateUs.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return true;
                }
                else
                {
                    if (DidSeePopup)
                        return false;

                    return PSDKWrapper.Instance.RequestRateUsLargeSatisfactionPoint();
                }

            }
            return false;
        }

        public void RequestRateUs()
        {
            if (ShouldShowRateusPopup)
            {

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    PSDKWrapper.Instance.RequestRateUs(false);
                }
                else
                {
                    if (!DidSeePopup)
                    {
                        // Set before showing, so repeat calls in the same session are ignored.
                        DidSeePopup = true;
                        CoinRush.Components.RunManager.Instance.ShowRateUs(false);
                    }
                }
            }

        }
        public void RateUsClicked()
        {
            ForceRateUs();
        }
        public void ForceRateUs()
        {
            // With no connection the call does nothing, and FromLocation keeps its old value.
            if (!PSDKWrapper.Instance.networkCheck.HasInternetConnection()) return;

            print("====RATE US SHOWN FROM SETTINGS");
            RateUsHud.FromLocation = "settingsMenu";
            PSDKWrapper.Instance.RequestRateUs(false);
        }


    }
}
