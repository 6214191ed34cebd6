// Stand-in for the publishing SDK that PSDKWrapper talks to (ads, billing, rate-us, privacy,
// analytics, remote configuration, native campaign): it starts and reports ready a frame later,
// then loads every ad location it was given; a shown location is closed (and loaded again) a frame
// later; banners, rate-us, privacy and analytics calls are logged; billing is ready and answers
// unpaid. Prices, remote configurations, native campaigns and whether there are privacy settings
// come from the SDK_CONFIG_FILE JSON (SdkConfigFile). A hidden GameObject runs the frame-later
// steps; after the engine's reset the next Start begins afresh.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Psdk
{
    public static class PublishingSdk
    {
        public static event Action Ready = delegate { };
        public static event Action<bool> BillingReady = delegate { };
        public static event Action<string, long> LocationLoaded = delegate { };
        public static event Action<string, long> LocationShown = delegate { };
        public static event Action<string, long> LocationClosed = delegate { };
        public static event Action<string, long> LocationFailed = delegate { };
        public static event Action<bool> PauseGameMusic = delegate { };
        // Raised by a real SDK for rewarded ads, banner clicks (a full-screen page) and social
        // sign-in; nothing here shows those, so the stand-in never raises them.
        public static event Action<bool> RewardedAdClosed = delegate { };
        public static event Action BannerWillDisplay = delegate { };
        public static event Action BannerClosed = delegate { };
        public static event Action<bool> SocialAuthenticated = delegate { };
        public static event Action SocialSignedOut = delegate { };

        public static event Action<string> PurchaseSucceeded = delegate { };
        public static event Action<string> PurchaseFailed = delegate { };
        public static event Action<bool> PurchasesRestored = delegate { };

        public static RemoteConfigService RemoteConfig { get; private set; }
        public static NativeCampaignService NativeCampaign { get; private set; }
        public static SocialService Social => null;
        // SDK_CONFIG_FILE's top-level "privacySettings" (true when absent): whether the SDK has a
        // privacy settings screen of its own.
        public static bool HasPrivacySettings => SdkConfigFile.Root()?.GetValueOrDefault("privacySettings") as bool? ?? true;

        static Runner runner;
        static readonly HashSet<string> loaded = new HashSet<string>();

        public static void Start(IEnumerable<string> locations)
        {
            if (runner != null) return;
            var names = locations.ToList();
            loaded.Clear();
            var go = new GameObject("PublishingSdk");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
            Debug.Log("Psdk: starting");
            runner.Later(() =>
            {
                RemoteConfig = new RemoteConfigService();
                NativeCampaign = new NativeCampaignService();
                Debug.Log("Psdk: ready");
                Ready();
                Debug.Log("Psdk billing: ready");
                BillingReady(true);
                runner.Later(() =>
                {
                    Debug.Log("Psdk ads: locations loaded: " + string.Join(", ", names));
                    foreach (var name in names) Load(name);
                });
            });
        }

        public static void ReportAppReady() => Debug.Log("Psdk: app is ready");

        public static bool IsLocationReady(string location) => loaded.Contains(location);

        public static void ShowLocation(string location)
        {
            if (!loaded.Remove(location))
            {
                Debug.Log($"Psdk ads: location {location} failed (not loaded)");
                LocationFailed(location, 0);
                return;
            }
            Debug.Log($"Psdk ads: location {location} shown");
            PauseGameMusic(true);
            LocationShown(location, 0);
            runner.Later(() =>
            {
                Debug.Log($"Psdk ads: location {location} closed");
                PauseGameMusic(false);
                LocationClosed(location, 0);
                Load(location);
            });
        }

        static void Load(string location)
        {
            loaded.Add(location);
            LocationLoaded(location, 0);
        }

        public static void ShowBanner() => Debug.Log("Psdk ads: banner shown");
        public static void HideBanner() => Debug.Log("Psdk ads: banner hidden");

        public static bool IsPurchased(string productId) => false;
        // The store's price for a product, as SDK_CONFIG_FILE lists it; empty for an unknown one.
        public static string GetPrice(string productId) =>
            SdkConfigFile.Read("products", productId)?.GetValueOrDefault("price") as string ?? string.Empty;

        public static void Purchase(string productId)
        {
            Debug.Log($"Psdk billing: purchase of {productId} failed (unpaid)");
            PurchaseFailed(productId);
        }

        public static void RestorePurchases(bool userRequested)
        {
            Debug.Log($"Psdk billing: purchases restored (user requested: {userRequested}), nothing owned");
            PurchasesRestored(true);
        }

        public static bool RequestRateUs(bool largeSatisfactionPoint)
        {
            Debug.Log($"Psdk: rate-us requested (large satisfaction point: {largeSatisfactionPoint})");
            return true;
        }

        public static void ShowPrivacySettings() => Debug.Log("Psdk: privacy settings shown");

        public static void LogEvent(string name, Dictionary<string, object> data) =>
            Debug.Log($"Psdk analytics: {name} {JsonSerializer.Serialize(data)}");

        sealed class Runner : MonoBehaviour
        {
            List<Action> later = new List<Action>();

            public void Later(Action action) => later.Add(action);

            void Update()
            {
                var due = later;
                later = new List<Action>();
                foreach (var action in due) action();
            }
        }
    }
}
