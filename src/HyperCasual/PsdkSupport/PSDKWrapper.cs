/*
 * Connects game code to a publishing SDK as a singleton: SDK callbacks for locations, rewarded
 * video, billing restore, social sign-in and banners become static C# events or resolve one of two
 * RSG promises. Every interstitial request goes through ShowLocation with a PSDKLocation value and
 * gets a promise of bool, which resolves true when the location closes and false when it fails;
 * both paths then re-show the banner if banners are active. Awake calls AddListeners and attaches
 * a NetworkCheck, and OnDestroy removes the listeners. The session-start ad is driven by two flags
 * that the resume path and the location-loaded handler both read and write.
 */
using UnityEngine;
using RSG;
using System;
using System.Collections.Generic;
using System.Collections;
using HyperCasual.Core;

namespace HyperCasual.PsdkSupport
{
    public partial class PSDKWrapper : Singleton<PSDKWrapper>
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public static event Action PSDKReadyEvent = delegate { };
        public static event Action<bool> PauseGameMusicEvent = delegate { };
        private bool splashActive = false;
        public static event Action<bool> RVClosedEvent = delegate { };
        public static event Action ReturnFromBackgroundNewSession = delegate { };
        public static event Action ReturnFromBackgroundRestartApp = delegate { };
        public static event Action<string> BillingPurchaseCompleted = delegate { };
        public static event Action<string> BillingPurchaseFailed = delegate { };
        public static event Action<bool> NotifyOnBillingPurchaseRestored = delegate { };

        public static event Action<bool> OnBillingInit = delegate { };
        public static event Action<bool> onSocialAuthenticate = delegate { };
        public static event Action onSocialSignOut = delegate { };

        public static event Action<bool> BlockTouchesEvent = delegate { };
        /// <summary>
        /// Set only inside this class; LogEvent and IsNativeCampaignSupported do nothing useful
        /// until it is true.
        /// </summary>
        public static bool IsPsdkReady { get; private set; }
        public static bool IsBillingReady { get; private set; }

        public static bool IsRemoteGldReady()
        {
            return remoteGldService != null;
        }

        public SessionStateState SessionStartState { get; private set; }

        public static bool AppIsReady { get; set; }

        /// <summary>
        /// Stored through HCPlayerPrefs under "DebugHideAds", so the setting persists across
        /// launches and reads false when never set.
        /// </summary>
        public static bool DebugDisableAds
        {
            get
            {
                return HCPlayerPrefs.GetBool("DebugHideAds", false);
            }
            set
            {
                HCPlayerPrefs.SetBool("DebugHideAds", value);
            }
        }

        public enum InterstitialShowState
        {
            Waiting,
            Showing,
            Failed
        }

        public enum PSDKLocation
        {
            sceneTransitions,
            sessionStart,
            moreApps,
            moreAppsInThisSeries,
            backToMainMenu,
            replayLevel,
            preLevel,
            postLevel,
            fail,
            retry,
            inScene
        }

        /// <summary>
        /// base.Awake runs first so the singleton is set up before listeners are attached; the
        /// leaderboard score is read back from PlayerPrefs and is 0 when nothing was saved.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            AddListeners();
            splashActive = false;
            networkCheck = gameObject.AddComponent<NetworkCheck>();
            lastReportedLeaderboardScore = PlayerPrefs.GetInt("LastReportedLeaderboardScore", 0);
        }

        private void PsdkEvent_OnSplashRemoved()
        {
            splashActive = false;
        }

        private void PsdkEvent_OnSplashActive()
        {
            splashActive = true;
        }
        public bool IsSplashActive()
        {
            return splashActive;
        }
        private void PsdkEvents_onRewardedAdDidClosedWithResultEvent(bool rvResult)
        {
            HandleRvResult(rvResult);
        }

        /// <summary>
        /// Listeners are removed before base.OnDestroy so SDK callbacks stop reaching an instance
        /// that is being torn down.
        /// </summary>
        protected override void OnDestroy()
        {
            RemoveListeners();
            base.OnDestroy();
        }

        /// <summary>
        /// Shows the session-start ad only once per resume: the flag is cleared first, so a second
        /// loaded event cannot show it again. A location not loaded yet keeps the flag for its
        /// loaded event.
        /// </summary>
        private void ShowSessionStartIfNeeded()
        {
            if (sessionStartRequiredAfterResume)
            {
                sessionStartRequiredAfterResume = false;
                sessionStartEventPending = false;
                // If another location's promise is still pending, both flags stay cleared, so this
                // resume's session-start ad is dropped rather than queued.
                if (_showLocationPromise == null || _showLocationPromise.CurState != RSG.PromiseState.Pending)
                {
                    if (IsLocationReady(PSDKLocation.sessionStart))
                    {
                        // The result is ignored; Done only ends the chain so a rejection is not
                        // left unhandled silently.
                        ShowLocation(PSDKLocation.sessionStart).Done(result => { });
                    }
                    else
                    {
                        Debug.Log("PSDKWrapper OnPsdkReady set sessionStartEventPending=true");
                        // Both flags are set again so the next "sessionStart" loaded event retries
                        // the show.
                        sessionStartEventPending = true;
                        sessionStartRequiredAfterResume = true;
                    }
                }
                else
                {
                    Debug.Log("PSDKWRapper OnPsdkReady - Prevented show session start because  _showLocationPromise.CurState == Pending");
                }
            }
        }

        /// <summary>
        /// Reports readiness only when AppIsReady is already true. Awake already assigns
        /// networkCheck, so the argument is used only if that field has become null.
        /// </summary>
        public void TellPsdkAppIsReady(NetworkCheck newNetworkCheck = null)
        {
            if (AppIsReady)
            {
                ReportAppIsReady();
            }
            if (networkCheck == null)
            {
                networkCheck = newNetworkCheck;
            }
        }

        public static void NativeLog(string msg)
        {
            Debug.Log(msg);
        }
        /// <summary>
        /// On failure a pending location promise resolves false and touches are unblocked; a
        /// promise that is absent or already settled is left alone, and the banner is resumed in
        /// every case.
        /// </summary>
        private void PsdkEvents_onLocationFailedEvent(string location, long attr)
        {
            if (_showLocationPromise == null)
            {
                NativeLog($"PsdkEvents_onLocationFailedEvent _showLocationPromise=null");
            }
            else
            {
                NativeLog($"PsdkEvents_onLocationFailedEvent _showLocationPromise.CurState={_showLocationPromise.CurState}");
            }
            if (_showLocationPromise != null && _showLocationPromise.CurState == PromiseState.Pending)
            {
                ResolveShowLocationPromise(false);
            }

            ResumeBanner();
        }

        private static void OnLocationShown(string location, long attr)
        {
            Debug.Log("On Location Shown: " + location);
        }

        private void PsdkEvents_onLocationLoadedEvent(string location, long attributes)
        {
            Debug.Log($"PSDKWrapper onLocationLoadedEvent={location} sessionStartEventPending={sessionStartEventPending}");
            // Two separate checks: the IsSessionStart extension updates SessionStartState, while
            // only the exact string "sessionStart" tries to show the ad.
            if (location.IsSessionStart())
            {
                UpdateSessionStartLoaded();
            }
            if (location.Equals("sessionStart"))
            {
                Debug.Log($"PSDKWrapper - Dana onLocationLoadedEvent={location} sessionStartEventPending={sessionStartEventPending}");
                ShowSessionStartIfNeeded();
            }
        }

        /// <summary>
        /// Moves only from Started to PendingView; any other state is left unchanged, so repeated
        /// loaded events have no further effect.
        /// </summary>
        private void UpdateSessionStartLoaded()
        {
            if (SessionStartState == SessionStateState.Started)
            {
                SessionStartState = SessionStateState.PendingView;
            }
        }

        /// <summary>
        /// Mirrors the failure handler but resolves true, meaning the location was shown and then
        /// closed.
        /// </summary>
        private void PsdkEvents_onLocationClosed(string location, long attributes)
        {
            if (_showLocationPromise == null)
            {
                Debug.Log("PsdkEvents_onClosedEvent _showLocationPromise=null");
            }
            else
            {
                Debug.Log($"PsdkEvents_onClosedEvent _showLocationPromise.CurState={_showLocationPromise.CurState}");
            }
            if (_showLocationPromise != null && _showLocationPromise.CurState == PromiseState.Pending)
            {
                ResolveShowLocationPromise(true);
            }

            ResumeBanner();
        }

        private void PsdkEvents_pauseGameMusicEvent(bool pause)
        {
            PauseGameMusicEvent(pause);
        }

        /// <summary>
        /// Callers must ensure the promise is non-null and still pending, because RSG promises
        /// cannot be resolved twice. Touches are unblocked each time a show finishes.
        /// </summary>
        private void ResolveShowLocationPromise(bool result)
        {
            _showLocationPromise.Resolve(result);
            BlockTouchesEvent(false);
        }

        private int gameTimeSeconds = 0;
        private int gameTimeMaxSeconds = 0;

        private bool countGameTime = true;

        private int gameTimeMaxMinutes = 300;
        
        /// <summary>
        /// Each ShowInterstitial method passes one fixed PSDKLocation to ShowLocation and returns
        /// its promise unchanged.
        /// </summary>
        public IPromise<bool> ShowInterstitialMoreApps()
        {
            return ShowLocation(PSDKLocation.moreApps);
        }

        public IPromise<bool> ShowInterstitialInScene()
        {
            return ShowLocation(PSDKLocation.inScene);
        }

        public IPromise<bool> ShowInterstitialMoreAppsInThisSeries()
        {
            return ShowLocation(PSDKLocation.moreAppsInThisSeries);
        }

        public IPromise<bool> ShowInterstitialBackToMenu()
        {
            return ShowLocation(PSDKLocation.backToMainMenu);
        }

        public IPromise<bool> ShowInterstitialSceneTransition()
        {
            return ShowLocation(PSDKLocation.sceneTransitions);
        }

        public IPromise<bool> ShowInterstitialReplayLevel()
        {
            return ShowLocation(PSDKLocation.replayLevel);
        }

        public IPromise<bool> ShowInterstitialPreLevel()
        {
            return ShowLocation(PSDKLocation.preLevel);
        }

        public IPromise<bool> ShowInterstitialPostLevel()
        {
            return ShowLocation(PSDKLocation.postLevel);
        }
        public IPromise<bool> ShowInterstitialFail()
        {
            return ShowLocation(PSDKLocation.fail);
        }
        public IPromise<bool> ShowInterstitialRetry()
        {
            return ShowLocation(PSDKLocation.retry);
        }

        /// <summary>
        /// Yields until the show promise settles: true maps to Showing and false to Failed, and
        /// either one ends the WaitWhile. The outcome is kept only in the closure and is not handed
        /// back to the caller.
        /// </summary>
        public IEnumerator AttemptInterstitial(PSDKLocation location)
        {
            var state = InterstitialShowState.Waiting;
            ShowLocation(location).Then((showing) =>
            {
                state = showing ? InterstitialShowState.Showing : InterstitialShowState.Failed;
                return state;
            });
            yield return new WaitWhile(() => state == InterstitialShowState.Waiting);
        }

        /// <summary>
        /// Reads the static areBannersActive flag, so the banner returns after an ad only if it was
        /// active before.
        /// </summary>
        public void ResumeBanner()
        {
            if (areBannersActive)
            {
                ShowBanner();
            }
        }

        /// <summary>
        /// Resolves the rewarded-video promise only while it is pending; otherwise it just logs a
        /// warning. RVClosedEvent fires in both cases, so listeners learn of every close.
        /// </summary>
        void HandleRvResult(bool success)
        {
            if (_showRVPromise != null && _showRVPromise.CurState == RSG.PromiseState.Pending)
            {
                _showRVPromise.Resolve(success);
            }
            else
            {
                UnityEngine.Debug.LogWarning("get rv result, promise is null!");
            }
            RVClosedEvent(success);
        }

        public bool IsSocialServiceAvailable()
        {
            return socialService != null;
        }

        public void PsdkEvents_OnSocialAuthenticate(bool result)
        {
            UnityEngine.Debug.Log("PsdkWrapper PsdkEvents_OnSocialAuthenticate result=" + result);
            onSocialAuthenticate(result);
        }
        public void PsdkEvents_OnSocialSignOut()
        {
            UnityEngine.Debug.Log("PsdkWrapper PsdkEvents_OnSocialSignOut");
            onSocialSignOut();
        }

        /// <summary>
        /// A banner about to display pauses game music, and a banner closing resumes it through the
        /// same event.
        /// </summary>
        public void PsdkEvents_OnBannerWillDisplayEvent()
        {
            PauseGameMusicEvent(true);
        }

        public void PsdkEvents_OnBannerClose()
        {
            PauseGameMusicEvent(false);
        }

        public IPromise<bool> RequestMoreApps()
        {
            return ShowLocation(PSDKLocation.moreApps);
        }

        /// <summary>
        /// When offline, it shows the no-connection message as a side effect and returns false
        /// without asking the SDK whether the location is ready.
        /// </summary>
        public bool IsMoreAppsReady()
        {
            if( !networkCheck.HasInternetConnection())
            {
                networkCheck.ShowNoInternetConnectionMessage();
                return false; 
            }
            return IsLocationReady(PSDKLocation.moreApps);
        }

        /// <summary>
        /// Reads psdkData directly, so it is only meaningful once psdkData has been assigned.
        /// </summary>
        public int GetMinScoreForRevive()
        {
            return psdkData.reviveMinScoreRequirement; 
        }

        /// <summary>
        /// The Conditional attribute removes every call to ForceRestore from builds that are not
        /// compiled for the editor.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void ForceRestore()
        {
	        PsdkEvents_BillingPurchaseRestored (true);
        }

        /// <summary>
        /// A restore hides the banner when "noads" counts as purchased, then forwards the restore
        /// result to subscribers whether or not it succeeded.
        /// </summary>
        public void PsdkEvents_BillingPurchaseRestored(bool restoreResult)
        {
            if( IsPurchased("noads"))
            {
                HideBanner(); 
            }
            NotifyOnBillingPurchaseRestored(restoreResult);
        }

        public void PsdkEvents_NotifyOnBillingPurchaseRestored(bool success)
        {
        }

        public bool HasInternetConnection()
        {
            return networkCheck.HasInternetConnection(); 
        }

        private bool needAutoRestorePurcahse = true;
        
        /// <summary>
        /// Static, so it is shared across every instance and survives a singleton being replaced.
        /// </summary>
        private static bool areBannersActive = false;

        /// <summary>
        /// Only one location show is tracked at a time; while this promise is pending,
        /// ShowSessionStartIfNeeded refuses to show the session-start ad.
        /// </summary>
        private RSG.Promise<bool> _showLocationPromise = null;
        private RSG.Promise<bool> _showRVPromise = null;

        private int lastReportedLeaderboardScore = 0;
        public NetworkCheck networkCheck;
        
        /// <summary>
        /// Drops the event and returns false until the PSDK is ready; after that it hands the event
        /// to the SDK and returns true.
        /// </summary>
        public static bool LogEvent(string eventName, Dictionary<string, object> eventData)
        {
            if (!IsPsdkReady)
                return false;

            Psdk.PublishingSdk.LogEvent(eventName, eventData);
            return true;
        }

        /// <summary>
        /// True only when the singleton instance exists, the PSDK is ready and nativeCampaign has
        /// been assigned.
        /// </summary>
        public static bool IsNativeCampaignSupported
        {
            get
            {
                return Singleton<PSDKWrapper>.Instance != null && IsPsdkReady && Singleton<PSDKWrapper>.Instance.nativeCampaign != null;
            }
        }

        private static string leaderboardID = "YOUR_LEADERBOARD_ID";
        
        /// <summary>
        /// Set when a session-start ad was wanted but its location was not yet loaded, so the
        /// loaded handler can show it later.
        /// </summary>
        private bool sessionStartEventPending = false;
        
        private PsdkData psdkData;
        
        private bool psdkInitialied = false;
        
        private bool firstPsdkResumed = true;
        
        /// <summary>
        /// Consumed by ShowSessionStartIfNeeded, which clears it before trying to show and sets it
        /// again only when the location is not ready.
        /// </summary>
        private bool sessionStartRequiredAfterResume = false;
    }
}
