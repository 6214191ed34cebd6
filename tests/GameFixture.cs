using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using CoinRush.Components;
using CoinRush.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Plays the scene that the start builds as the host does. Each test gets its own folder for the
// PlayerPrefs and SDK files (restored afterwards) and reads the game's log from Console.Out.
public abstract class GameFixture : IDisposable
{
    protected const string FunnelA = "Update2_defaultLevelFunnelA", FunnelB = "Update2_newLevelFunnelB";
    protected const int Plain = 0, Blocks = 1, Mover = 2, EnemyCoins = 3, Rolling = 4, Ramp = 5;
    protected readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid())).FullName;
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected GameFixture()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Dir, "prefs.json"));
        Environment.SetEnvironmentVariable("SDK_CONFIG_FILE", Path.Combine(Dir, "sdk.json"));
        Sdk(FunnelB);
        Console.SetOut(log);
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        foreach (var name in new[] { "PLAYERPREFS_FILE", "SDK_CONFIG_FILE", "NETWORK_REACHABILITY", "DEBUG_BUILD" })
            Environment.SetEnvironmentVariable(name, null);
        Directory.Delete(Dir, true);
    }

    // The SDK stand-in's file: the A/B answer (null: none), when named a campaign video, and
    // whether the SDK has privacy settings.
    protected void Sdk(string group, bool campaign = false, bool privacySettings = true)
    {
        if (campaign) File.WriteAllText(Path.Combine(Dir, "ad.mp4"), "");
        File.WriteAllText(Path.Combine(Dir, "sdk.json"), "{\"privacySettings\": " + (privacySettings ? "true" : "false") + ", \"products\": {\"noads\": {\"price\": \"$1.99\"}}, \"configurations\": {" + (group == null ? "" :
            "\"Update2_LevelFunnelOptimization\": {\"parameters\": {\"gldVersion\": \"" + group + "\"}}") +
            "}, \"nativeCampaigns\": {" + (campaign ? "\"homeScreen\": {\"id\": \"ad1\", \"video\": \"ad.mp4\"}" : "") + "}}");
    }

    // The next start is a development build: the debug menu and view are there.
    protected static void DevelopmentBuild() => Environment.SetEnvironmentVariable("DEBUG_BUILD", "1");

    // Saved levels (0-based) for the next start.
    protected static void Saved(int level, int highest = 0)
    {
        PlayerPrefs.SetInt("current_level", level);
        PlayerPrefs.SetInt("highest_completed_level", highest);
        PlayerPrefs.Save();
    }

    // A fresh start of the app; a track (test-package indexes) replaces the level list's layout.
    protected void Start(params int[] track)
    {
        Engine.Reset();
        GameScene.Load();
        for (var i = 0; i < 200 && !RunManager.Exist; i++) Engine.Frame();
        Layout.TestIndexes.AddRange(track);
        Engine.Run(1.5f);
    }

    protected static RunManager Run => RunManager.Instance;
    protected static LevelInterfaceManager Ui => LevelInterfaceManager.Instance;
    protected static LevelLayoutManager Layout => Run.GetComponent<LevelLayoutManager>();
    protected static Coin Coin => Coin.Instance;
    protected static GameObject Top => Ui.activeScreens.LastOrDefault();
    protected string Text => log.ToString();
    protected bool Has(string text) => Text.Contains(text);
    protected int Count(string text) => Regex.Matches(Text, Regex.Escape(text)).Count;
    protected string Line(string text) => Text.Split('\n').LastOrDefault(l => l.Contains(text)) ?? "";

    // The app quits (PlayerPrefs saved); the value as the file holds it.
    protected int SavedInt(string key)
    {
        Engine.Quit();
        using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Dir, "prefs.json")));
        return doc.RootElement.GetProperty("ints").TryGetProperty(key, out var v) ? v.GetInt32() : 0;
    }

    // An active object by name (the prefabs lie under an inactive root).
    protected static GameObject Find(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    protected static void Wait(float seconds) => Engine.Run(seconds);

    protected static bool WaitFor(Func<bool> done, float seconds = 20)
    {
        for (var t = 0f; t < seconds && !done(); t += Engine.FrameTime) Engine.Frame();
        return done();
    }

    protected static void Touch(float x)
    {
        Engine.SetPointer(true, new Vector3(x, Screen.height / 2f, 0));
        Engine.Frame();
    }

    protected static void Release()
    {
        Engine.SetPointer(false, Input.mousePosition);
        Engine.Frame();
    }

    protected static void Tap()
    {
        Touch(Screen.width / 2f);
        Release();
    }

    protected static void Back()
    {
        Engine.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Engine.SetKey(KeyCode.Escape, false);
        Engine.Frame();
    }

    // As the host: the active button of that name on the top-most screen.
    protected static void Click(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == name && b.gameObject.activeInHierarchy)
            .OrderByDescending(b => Ui.activeScreens.FindLastIndex(s => s != null && Under(b.transform, s.transform))).First();
        button.OnPointerClick(new PointerEventData(null));
        Engine.Frame();
    }

    static bool Under(Transform child, Transform parent)
    {
        for (var t = child; t != null; t = t.parent) if (t == parent) return true;
        return false;
    }
}
