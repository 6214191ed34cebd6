using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using CoinRush.Components.ABTest;
using HyperCasual;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The wrapper's rules over the SDK stand-in (issue 5), read from the log the engine writes.
public class SdkTests : IDisposable
{
    const string Key = "Update2_LevelFunnelOptimization";
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sdk-" + Guid.NewGuid())).FullName;
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public SdkTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(dir, "prefs.json"));
        Environment.SetEnvironmentVariable("SDK_CONFIG_FILE", Path.Combine(dir, "sdk.json"));
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        foreach (var name in new[] { "PLAYERPREFS_FILE", "SDK_CONFIG_FILE", "NETWORK_REACHABILITY" })
            Environment.SetEnvironmentVariable(name, null);
        Directory.Delete(dir, true);
    }

    int Count(string text) => Regex.Matches(log.ToString(), Regex.Escape(text)).Count;

    static PSDKWrapper StartWrapper()
    {
        Engine.Reset();
        return new GameObject("PSDKWrapper").AddComponent<PSDKWrapper>();
    }

    [Fact]
    public void LocationPromiseSettlesOnceFailedFalseClosedTrue()
    {
        var wrapper = StartWrapper();
        Engine.Frame(); // ready; the locations load a frame later
        var results = new List<bool>();
        wrapper.ShowLocation(PSDKWrapper.PSDKLocation.fail).Done(results.Add);
        Engine.Frame();
        Engine.Frame(); // session start shown and closed
        wrapper.ShowLocation(PSDKWrapper.PSDKLocation.fail).Done(results.Add);
        Assert.Equal(new[] { false }, results);
        Engine.Run(0.2f);
        Assert.Equal(new[] { false, true }, results);
    }

    [Fact]
    public void SessionStartShowsOnceWhenLoaded()
    {
        StartWrapper();
        Engine.Frame();
        Assert.True(PSDKWrapper.IsPsdkReady);
        Assert.Equal(0, Count("location sessionStart shown"));
        Engine.Run(0.5f); // loaded, shown, closed and loaded again
        Assert.Equal(1, Count("location sessionStart shown"));
        Assert.Equal(1, Count("location sessionStart closed"));
    }

    [Fact]
    public void BillingAnswersUnpaid()
    {
        File.WriteAllText(Environment.GetEnvironmentVariable("SDK_CONFIG_FILE"), "{\"products\": {\"noads\": {\"price\": \"$1.99\"}}}");
        var wrapper = StartWrapper();
        var noAds = new GameObject("NoAds");
        noAds.SetActive(false); // Awake once its fields are set
        noAds.AddComponent<Button>();
        var noAdsButton = noAds.AddComponent<NoAdsButton>();
        noAdsButton.noAdsId = "noads";
        noAdsButton.uiText = new GameObject("Price").AddComponent<Text>();
        noAdsButton.cg = noAds.AddComponent<CanvasGroup>();
        noAds.SetActive(true);
        Assert.False(noAdsButton.cg.interactable); // billing not ready yet
        Engine.Frame();
        Assert.True(noAdsButton.cg.interactable);
        Assert.Equal("$1.99", noAdsButton.uiText.text);
        noAds.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, Count("purchase of noads failed"));
        Assert.True(noAds.GetComponent<Button>().interactable);
        Assert.False(wrapper.IsPurchased("noads"));

        var restore = new GameObject("Restore");
        restore.AddComponent<Button>();
        restore.AddComponent<RestorePurchasesButton>();
        Engine.Frame();
        restore.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, Count("purchases restored"));
        Assert.True(restore.activeSelf); // nothing owned: restore stays offered
    }

    ABTestData StartAbTest()
    {
        StartWrapper();
        new GameObject("LevelOptimizationConfig").AddComponent<LevelOptimizationConfig>();
        var data = ScriptableObject.CreateInstance<ABTestData>();
        data.test_key = Key;
        data.validResponses = new List<string> { LevelOptimizationConfig.AbTest.inactive, LevelOptimizationConfig.AbTest.active };
        var controller = new GameObject("ABTestController").AddComponent<ABTestController>();
        controller.abTestData = data;
        controller.ABTestInitialize();
        Engine.Run(0.2f);
        return data;
    }

    [Fact]
    public void AbTestPendingBecomesIncludedThenReusesTheSavedGroup()
    {
        File.WriteAllText(Environment.GetEnvironmentVariable("SDK_CONFIG_FILE"),
            "{\"configurations\": {\"" + Key + "\": {\"parameters\": {\"gldVersion\": \"Update2_newLevelFunnelB\"}}}}");
        var data = StartAbTest();
        Assert.Equal("Included", data.State);
        Assert.Equal(LevelOptimizationConfig.AbTest.active, data.Group);
        Assert.True(LevelOptimizationConfig.Instance.IsABTestActive());
        Assert.Equal(1, Count("Psdk analytics: needGLD"));

        File.Delete(Environment.GetEnvironmentVariable("SDK_CONFIG_FILE"));
        StartAbTest(); // second start: no request, the saved group
        Assert.True(LevelOptimizationConfig.Instance.IsABTestActive());
        Assert.Equal(1, Count("Psdk configuration:"));
    }

    [Fact]
    public void AbTestExcludedWithoutConnectionSendsRemoveUsersOnce()
    {
        Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", "NotReachable");
        var data = StartAbTest();
        Assert.Equal("Excluded", data.State);
        Assert.False(LevelOptimizationConfig.Instance.IsABTestActive());
        Assert.Equal(0, Count("Psdk configuration:"));
        Assert.Equal(0, Count("Psdk analytics: removeUsers")); // offline: not yet

        Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", null);
        StartAbTest();
        StartAbTest();
        Assert.Equal(1, Count("Psdk analytics: removeUsers"));
    }

    [Fact]
    public void AnalyticsEventReachesTheSdkOnlyWhenReady()
    {
        StartWrapper();
        Assert.False(LogDNA.Send("early", new Dictionary<string, object>()));
        Engine.Frame();
        Assert.True(LogDNA.Send("late", new Dictionary<string, object> { ["level"] = 3 }));
        Assert.Equal(0, Count("Psdk analytics: early"));
        Assert.Equal(1, Count("Psdk analytics: late {\"level\":3}"));
    }
}
