/*
 * PSDKWrapper's other half: joins the wrapper to the publishing SDK. Awake's AddListeners hears
 * every SDK event and starts the SDK; the ready event fills the services and shows the session
 * start. The game's requests (locations, banners, purchases, restores, rate-us, configuration,
 * privacy) go on to the SDK, and its answers come back as the wrapper's promise and events.
 */
using System;
using System.Collections.Generic;
using Psdk;
using RSG;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    public partial class PSDKWrapper
    {
        public NativeCampaignService nativeCampaign;
        private SocialService socialService;
        private static RemoteConfigService remoteGldService;

        /// <summary>
        /// A new wrapper starts with nothing ready (the flags are static), and only the SDK's ready
        /// and billing events set them again.
        /// </summary>
        private void AddListeners()
        {
            IsPsdkReady = IsBillingReady = areBannersActive = false;
            remoteGldService = null;
            PublishingSdk.Ready += PsdkEvents_OnPsdkReady;
            PublishingSdk.BillingReady += PsdkEvents_OnBillingReady;
            PublishingSdk.LocationLoaded += PsdkEvents_onLocationLoadedEvent;
            PublishingSdk.LocationShown += OnLocationShown;
            PublishingSdk.LocationClosed += PsdkEvents_onLocationClosed;
            PublishingSdk.LocationFailed += PsdkEvents_onLocationFailedEvent;
            PublishingSdk.PauseGameMusic += PsdkEvents_pauseGameMusicEvent;
            PublishingSdk.RewardedAdClosed += PsdkEvents_onRewardedAdDidClosedWithResultEvent;
            PublishingSdk.BannerWillDisplay += PsdkEvents_OnBannerWillDisplayEvent;
            PublishingSdk.BannerClosed += PsdkEvents_OnBannerClose;
            PublishingSdk.SocialAuthenticated += PsdkEvents_OnSocialAuthenticate;
            PublishingSdk.SocialSignedOut += PsdkEvents_OnSocialSignOut;
            PublishingSdk.PurchaseSucceeded += PsdkEvents_OnPurchaseSucceeded;
            PublishingSdk.PurchaseFailed += PsdkEvents_OnPurchaseFailed;
            PublishingSdk.PurchasesRestored += PsdkEvents_BillingPurchaseRestored;
            PublishingSdk.PurchasesRestored += PsdkEvents_NotifyOnBillingPurchaseRestored;
            PublishingSdk.Start(Enum.GetNames(typeof(PSDKLocation)));
        }

        private void RemoveListeners()
        {
            PublishingSdk.Ready -= PsdkEvents_OnPsdkReady;
            PublishingSdk.BillingReady -= PsdkEvents_OnBillingReady;
            PublishingSdk.LocationLoaded -= PsdkEvents_onLocationLoadedEvent;
            PublishingSdk.LocationShown -= OnLocationShown;
            PublishingSdk.LocationClosed -= PsdkEvents_onLocationClosed;
            PublishingSdk.LocationFailed -= PsdkEvents_onLocationFailedEvent;
            PublishingSdk.PauseGameMusic -= PsdkEvents_pauseGameMusicEvent;
            PublishingSdk.RewardedAdClosed -= PsdkEvents_onRewardedAdDidClosedWithResultEvent;
            PublishingSdk.BannerWillDisplay -= PsdkEvents_OnBannerWillDisplayEvent;
            PublishingSdk.BannerClosed -= PsdkEvents_OnBannerClose;
            PublishingSdk.SocialAuthenticated -= PsdkEvents_OnSocialAuthenticate;
            PublishingSdk.SocialSignedOut -= PsdkEvents_OnSocialSignOut;
            PublishingSdk.PurchaseSucceeded -= PsdkEvents_OnPurchaseSucceeded;
            PublishingSdk.PurchaseFailed -= PsdkEvents_OnPurchaseFailed;
            PublishingSdk.PurchasesRestored -= PsdkEvents_BillingPurchaseRestored;
            PublishingSdk.PurchasesRestored -= PsdkEvents_NotifyOnBillingPurchaseRestored;
        }

        /// <summary>
        /// Session start is required once per ready: shown now if loaded, otherwise by its loaded
        /// event. A banner asked for before ready is shown now.
        /// </summary>
        private void PsdkEvents_OnPsdkReady()
        {
            Debug.Log("PSDKWrapper PSDK ready");
            IsPsdkReady = true;
            psdkInitialied = true;
            psdkData = new PsdkData();
            nativeCampaign = PublishingSdk.NativeCampaign;
            socialService = PublishingSdk.Social;
            remoteGldService = PublishingSdk.RemoteConfig;
            SessionStartState = SessionStateState.Started;
            sessionStartRequiredAfterResume = true;
            ShowSessionStartIfNeeded();
            ResumeBanner();
            PSDKReadyEvent();
        }

        private void PsdkEvents_OnBillingReady(bool success)
        {
            IsBillingReady = success;
            OnBillingInit(success);
        }

        private void PsdkEvents_OnPurchaseSucceeded(string id)
        {
            if (IsPurchased("noads"))
            {
                HideBanner();
            }
            BillingPurchaseCompleted(id);
        }

        private void PsdkEvents_OnPurchaseFailed(string id)
        {
            BillingPurchaseFailed(id);
        }

        public bool IsLocationReady(PSDKLocation location)
        {
            return IsPsdkReady && PublishingSdk.IsLocationReady(location.ToString());
        }

        /// <summary>
        /// Every show gets a new shared promise, settled by the closed (true) or failed (false)
        /// handler; without the SDK, or with ads disabled for debugging, it resolves false at once.
        /// The banner is hidden during the show and restored by those handlers.
        /// </summary>
        public IPromise<bool> ShowLocation(PSDKLocation location)
        {
            var promise = new Promise<bool>();
            _showLocationPromise = promise;
            if (!IsPsdkReady || DebugDisableAds)
            {
                ResolveShowLocationPromise(false);
                return promise;
            }
            BlockTouchesEvent(true);
            if (areBannersActive)
            {
                PublishingSdk.HideBanner();
            }
            PublishingSdk.ShowLocation(location.ToString());
            return promise;
        }

        /// <summary>
        /// The request is remembered, so the banner also comes back after ready and after a show.
        /// </summary>
        public void ShowBanner()
        {
            areBannersActive = true;
            if (IsPsdkReady && !DebugDisableAds && !IsPurchased("noads"))
            {
                PublishingSdk.ShowBanner();
            }
        }

        public void HideBanner()
        {
            areBannersActive = false;
            PublishingSdk.HideBanner();
        }

        public bool IsPurchased(string id)
        {
            return IsBillingReady && PublishingSdk.IsPurchased(id);
        }

        public string GetLocalizedPriceString(string id)
        {
            return PublishingSdk.GetPrice(id);
        }

        public void PurchaseItem(string id)
        {
            PublishingSdk.Purchase(id);
        }

        public void RequestRestorePurchases(bool userRequested)
        {
            PublishingSdk.RestorePurchases(userRequested);
        }

        /// <summary>
        /// The SDK shows its own dialog, not the game's popup: a location set for it (settings) ends
        /// with it, so the popup reports its own.
        /// </summary>
        public bool RequestRateUs(bool largeSatisfactionPoint)
        {
            RateUsHud.FromLocation = RateUsHud.DefaultLocation;
            return PublishingSdk.RequestRateUs(largeSatisfactionPoint);
        }

        public bool RequestRateUsLargeSatisfactionPoint()
        {
            return RequestRateUs(true);
        }

        /// <summary>
        /// Before the SDK is ready there is no configuration service: onError is told at once and
        /// false is returned.
        /// </summary>
        public bool RequestPersistentConfiguration(string key, Action<Dictionary<string, object>> onData, Action<string> onError)
        {
            if (remoteGldService == null)
            {
                onError("PSDK is not ready");
                return false;
            }
            remoteGldService.Request(key, onData, onError);
            return true;
        }

        public static void ShowPrivacySettings()
        {
            PublishingSdk.ShowPrivacySettings();
        }

        public static bool ShouldShowPrivacyPolicyOption()
        {
            return PublishingSdk.HasPrivacySettings;
        }

        private void ReportAppIsReady()
        {
            PublishingSdk.ReportAppReady();
        }
    }
}
