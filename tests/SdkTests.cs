using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using HyperCasual.PsdkSupport;
using UnityEngine;
using Xunit;

// The wrapper's analytics rule over the SDK stand-in, read from the log the engine writes.
public class SdkTests : IDisposable
{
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
