/*
 * Checks standalone game and SDK pieces one at a time against the simulated engine: config lookup
 * by key path, zip packing, endless track generation, random placement, the promise timer, data
 * helpers, collider reporters and small components. The constructor gives each instance its own
 * temporary folder and points the prefs file into it. It also sends console output into a buffer
 * that tests read back, then resets the engine. Dispose undoes these steps, so no test sees prefs,
 * log text or a scene loader left by another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoinRush.Components;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Extensions;
using CoinRush.Utilities;
using HyperCasual.Core.Data;
using HyperCasual.Extensions;
using HyperCasual.Extensions.ComponentExtensions;
using RSG;
using UnityEngine;
using Xunit;
using Range = HyperCasual.Core.Data.Range;

// The public pieces that the game scene does not start, each called on its own.
public class PartsTests : IDisposable
{
    /// <summary>
    /// The GUID keeps each instance's folder apart, and Dispose deletes the whole tree, including
    /// prefs.json, the zip and the unpacked files.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "parts-" + Guid.NewGuid())).FullName;
    /// <summary>
    /// The real console writer is kept so that Dispose can put it back after the redirect.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public PartsTests()
    {
        // The prefs file starts absent, which the prefs checks rely on when HasPlayedBefore is
        // expected to be false at first.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(dir, "prefs.json"));
        Console.SetOut(log);
        // Reset runs after the redirect, so anything it writes also lands in log.
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.SceneLoader = null;
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Passing active false lets a test wire fields before the object is switched on.
    /// </summary>
    static GameObject Make(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// With worldPositionStays false, z is relative to the parent, so children work as markers
    /// measured from the piece's origin.
    /// </summary>
    static Transform Child(GameObject parent, float z)
    {
        var child = Make("Child").transform;
        child.SetParent(parent.transform, false);
        child.localPosition = new Vector3(0, 0, z);
        return child;
    }

    /// <summary>
    /// Splits a dotted key path into segments, e.g. "ads.name" becomes ["ads", "name"].
    /// </summary>
    static string[] P(string path) => path.Split('.');

    [Fact]
    public void PsdkLocalConfig_ByKeyPath_ExactTypeOnly()
    {
        // Whole JSON numbers come back as long (count 3 becomes 3L and the list's 1 becomes 1L),
        // so the 0.5 ratio is not a long.
        var config = new PsdkLocalConfig("{\"ads\":{\"name\":\"x\",\"count\":3,\"ratio\":0.5,\"on\":true,\"list\":[1,\"a\"]},\"top\":7}");
        Assert.Equal("x", config.GetString(P("ads.name"), "def"));
        Assert.Equal(3L, config.GetLong(P("ads.count"), -1));
        Assert.Equal(7L, config.GetLong(P("top"), -1));
        Assert.True(config.GetBool(P("ads.on"), false));
        Assert.Equal(new List<object> { 1L, "a" }, config.GetArray(P("ads.list")));
        // wrong type, missing key, non-dictionary level: the default
        Assert.Equal(-1L, config.GetLong(P("ads.ratio"), -1));
        Assert.Equal("def", config.GetString(P("ads.count"), "def"));
        Assert.False(config.GetBool(P("ads.missing"), false));
        // GetArray takes no default and yields null when "top" holds a number rather than a
        // dictionary.
        Assert.Null(config.GetArray(P("top.list")));
    }

    [Fact]
    public void ZipUtil_RoundTripUnderFileNames()
    {
        var a = Path.Combine(dir, "a.txt");
        // The second file is empty and sits in a subfolder, yet it is expected back at the top
        // level under its bare name.
        var b = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName, "b.json");
        File.WriteAllText(a, "alpha");
        File.WriteAllText(b, "");
        var zip = Path.Combine(dir, "pack.zip");
        var to = Path.Combine(dir, "out");
        ZipUtil.Zip(zip, a, b);
        ZipUtil.Unzip(zip, to);
        // GetFiles here is not recursive, so both entries must unpack straight into the target
        // folder.
        Assert.Equal(new[] { "a.txt", "b.json" }, Directory.GetFiles(to).Select(Path.GetFileName).OrderBy(n => n));
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(to, "a.txt")));
    }

    /// <summary>
    /// Entry may be negative, so the piece's origin need not be at its start; e.g. Piece(-5, 10)
    /// spans z -5 to 5.
    /// </summary>
    static GameObject Piece(float entry, float length)
    {
        var segment = Make("Piece").AddComponent<Segment>();
        segment.StartPos = Child(segment.gameObject, entry);
        segment.EndPos = Child(segment.gameObject, entry + length);
        return segment.gameObject;
    }

    /// <summary>
    /// Rounds the world-space span to whole units, giving 6, 10 or 4 for the pieces built below.
    /// </summary>
    static float Length(Segment s) => (float)Math.Round(s.EndPos.position.z - s.StartPos.position.z);

    [Fact]
    public void EndlessTrack_ShuffledDeck_JoinedWindowAhead()
    {
        var coin = Make("Coin");
        coin.AddComponent<Rigidbody>();
        coin.AddComponent<Coin>().TrailRenderer = Make("Trail");
        coin.SetActive(false);
        Make("GM").AddComponent<GM>().gameObject.AddComponent<Joystick>();
        var player = Make("Player").transform;
        var track = Make("Track").AddComponent<SegmentHolder>();
        track.GeneratorType = EndlessGeneratorType.FromShuffledList;
        track.StartSegment = Piece(-3, 6);
        track.SegmentPrefabList.AddRange(new[] { Piece(-5, 10), Piece(0, 4) });
        track.PlayerTransform = player;
        track.MaxSegmentCount = 5;
        track.DestroyDist = 2;
        Make("States").AddComponent<GameStateManager>();
        // The first frame builds the starting run; the start segment heads SegmentList and is
        // skipped when lengths are recorded.
        Engine.Frame();

        var pieces = track.SegmentList;
        // The deck holds lengths 10 and 4, so each pair drawn from a fresh shuffle sums to 14 in
        // either order.
        var drawn = pieces.Skip(1).Select(Length).ToList();
        // Moves the player one unit per frame for 80 frames and records a length whenever the last
        // piece changes.
        for (int step = 0; step < 80; step++)
        {
            var last = pieces.Last();
            player.position += Vector3.forward;
            Engine.Frame();
            if (pieces.Last() != last) drawn.Add(Length(pieces.Last()));
            Assert.InRange(pieces.Count, 4, 5);
            for (int i = 1; i < pieces.Count; i++)
                Assert.Equal(pieces[i - 1].EndPos.position.z, pieces[i].StartPos.position.z, 3);
            // The oldest piece's end stays at most 3 units behind the player, so passed pieces are
            // removed.
            Assert.True(pieces[0].EndPos.position.z + 3 >= player.position.z);
            // The newest piece's end stays more than 10 units ahead of the player.
            Assert.True(pieces.Last().EndPos.position.z > player.position.z + 10);
        }
        for (int k = 0; k + 1 < drawn.Count; k += 2) // each prefab once before any repeats
            Assert.Equal(14f, drawn[k] + drawn[k + 1]);
    }

    [Fact]
    public void Disperser_InsideBoundsNoOverlaps_ClearRemoves()
    {
        var prefab = Make("Rock");
        prefab.AddComponent<Thing>().Bounds = Child(prefab, 0);
        var disperser = Make("Disperser").AddComponent<Disperser>();
        disperser.transform.position = new Vector3(100, 0, 0);
        // Area sits at the origin, but the checks measure each thing from the disperser at x 100
        // with half-width 5, taken from the 10-unit scale.
        disperser.Bounds = Make("Area").transform;
        disperser.Bounds.localScale = new Vector3(10, 0.5f, 10);
        disperser.ThingPrefabList.Add(prefab);
        disperser.ThingBoundSize = Vector3.one;
        disperser.MaxThings = 40;
        disperser.Generate();

        var things = disperser.ThingList.Select(t => t.transform).ToList();
        // At least 10 of the 40 allowed things must be placed.
        Assert.InRange(things.Count, 10, 40);
        // On axis i, the centres must be at least half the summed sizes apart; two unit boxes need
        // a distance of 1.
        bool Apart(Transform a, Transform b, int i) => Mathf.Abs(a.position[i] - b.position[i]) >= (a.localScale[i] + b.localScale[i]) / 2 - 0.001f;
        foreach (var a in things)
        {
            var d = a.position - disperser.transform.position;
            // A box's far edge must stay inside the 5-unit half-width, e.g. scale 1 at d.x 4.5
            // just touches it.
            Assert.True(Mathf.Abs(d.x) + a.localScale.x / 2 <= 5.001f && Mathf.Abs(d.z) + a.localScale.z / 2 <= 5.001f);
            // TakeWhile pairs each thing only with earlier ones, so every pair is checked once.
            foreach (var b in things.TakeWhile(b => b != a))
                Assert.True(Apart(a, b, 0) || Apart(a, b, 2));
        }
        // A thing without a Bounds box of its own measures one at its own position.
        var lone = Make("Lone").AddComponent<Thing>();
        lone.transform.position = things[0].position;
        Assert.True(lone.IsThingInBounds(things[0].GetComponent<Thing>(), Vector3.one));
        disperser.Clear();
        Assert.Empty(disperser.ThingList);
        // Destroyed Unity objects compare equal to null, so Clear destroys the things rather than
        // only emptying the list.
        Assert.All(things, t => Assert.True(t == null));
    }

    [Fact]
    public void PromiseTimer_SettlesAsUpdateAdvances()
    {
        var timer = new PromiseTimer();
        var settled = new List<string>();
        bool busy = true;
        timer.WaitFor(2).Then(() => settled.Add("for"));
        timer.WaitUntil(t => t.elapsedTime >= 1).Then(() => settled.Add("until"));
        timer.WaitWhile(t => busy).Then(() => settled.Add("while"));
        timer.WaitUntil(t => throw new InvalidOperationException()).Catch(e => settled.Add("rejected"));
        // The throwing predicate rejects on the first update; after this update and the next, 1
        // second has passed and "until" settles.
        timer.Update(0.5f);
        timer.Update(0.5f);
        busy = false;
        // Exact equality with 1 holds because 0.5 + 0.5 is exact in binary floating point.
        timer.WaitUntil(t => t.elapsedTime == 1).Then(() => settled.Add("late")); // counts from here
        timer.Update(0.5f);
        timer.Update(0.5f);
        // On the third update busy is false, so "while" settles; on the fourth, "for" reaches 2
        // and "late" reaches its own 1, in the order they were registered.
        Assert.Equal(new[] { "rejected", "until", "while", "for", "late" }, settled);
    }

    [Fact]
    public void DataHelpers_RangesEndByEndFirstDefault()
    {
        for (int i = 0; i < 50; i++)
        {
            Assert.InRange(new Interval(1, 2).GetRandom(), 1f, 2f);
            // Base 10 plus Range(0, 3) is expected within 10 to 12, so the upper end is not
            // reached.
            Assert.InRange(new RandomInt { Base = 10, Range = new Range(0, 3) }.GetRandom(), 10, 12);
            Assert.InRange(new RandomFloat { Base = 5, Modifier = 1 }.GetRandom(), 4f, 6f);
        }
        // Ends multiply pairwise: -1 × -3 = 3 and 2 × 1 = 2.
        Assert.Equal(new Interval(3, 2), new Interval(-1, 2) * new Interval(-3, 1));
        // Integer division truncates toward zero: 7 / 2 = 3 and -7 / 2 = -3.
        Assert.Equal(new Range(3, -3), new Range(7, -7) / new Range(2, 2));

        var list = new List<int> { 3, 1, 2 };
        Assert.Equal(new[] { 1, 2, 3 }, list.GetSortedClone());
        Assert.Equal(new[] { 1, 2, 3 }, list.Shuffle().Concat(list.GetShuffledClone()).Distinct().OrderBy(x => x));
        // The clone helpers and Shuffle leave the list's order as it was.
        Assert.Equal(new[] { 3, 1, 2 }, list);
        // GetSorted, InsertFirst and InsertLast change the list in place and return it, so the
        // chain ends at 4.
        Assert.Equal(4, list.GetSorted().InsertFirst(0).InsertLast(4).GetLast());
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, list);
        Assert.Equal(-1, new List<int>().GetRandomIndex());
        Assert.Equal(new Color(1, 0, 1, 0.5f), new Color(0, 0, 0, 1).SetAlpha(0.5f).SetRGB(1, 0, 1));

        // The argument "{x}" is inserted verbatim, and the message is prefixed with the level and
        // the class name.
        Make("Logger").AddComponent<Thing>().LogError("bad {0}", "{x}");
        Assert.Contains("Error: Thing::bad {x}", log.ToString());

        // The first read stores its default 1, so the later read with default 2 returns 1.
        GetPrefs.Int("parts_int", 1);
        Assert.Equal(1, GetPrefs.Int("parts_int", 2));
        Assert.False(GamePrefs.HasPlayedBefore());
        GamePrefs.SetFirstTimeUserExperience(1);
        Assert.True(GamePrefs.HasPlayedBefore());
    }

    [Fact]
    public void ColliderReporters_RepublishContacts()
    {
        var heard = new List<string>();
        ColliderTriggerReporter3D.TriggerEnterEvent += (self, other) => heard.Add(self.name + " enter " + other.name);
        ColliderTriggerReporter3D.CollisionEnterEvent += (self, other) => heard.Add(self.name + " hit " + other.gameObject.name);
        ColliderTriggerReporter2D.TriggerEnterEvent += (self, other) => heard.Add(self.name + " 2D " + other.name);
        var zone = Make("Zone");
        // The trigger zone overlaps the ball at the origin, and the solid wall sits at x 10.
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var wall = Make("Wall");
        wall.transform.position = Vector3.right * 10;
        wall.AddComponent<BoxCollider>();
        foreach (var g in new[] { zone, wall }) g.AddComponent<ColliderTriggerReporter3D>();
        var ball = Make("Ball");
        ball.AddComponent<BoxCollider>();
        // Gravity is off so the ball stays where it is placed between runs.
        ball.AddComponent<Rigidbody>().useGravity = false;
        Engine.Run(0.05f);
        // Moving the ball into the wall after the first run produces a collision after the
        // trigger, giving the expected order.
        ball.transform.position = Vector3.right * 10.5f;
        Engine.Run(0.05f);
        var plane = Make("Plane").AddComponent<ColliderTriggerReporter2D>();
        plane.SendMessage("OnTriggerEnter2D", Make("Other").AddComponent<Collider2D>()); // as 2D physics would
        Assert.Equal(new[] { "Zone enter Ball", "Wall hit Ball", "Plane 2D Other" }, heard);
    }

    [Fact]
    public void SmallComponentsAndSdkDemos()
    {
        var loaded = new List<int>();
        // Loaded scene indices are recorded, and the demos must request scene 1 exactly once.
        Engine.SceneLoader = loaded.Add;
        var demos = Make("Demos");
        demos.AddComponent<BannersDemo>();
        demos.AddComponent<PublishingSDKCoreDemo>();
        demos.AddComponent<SplashDemo>();
        foreach (var message in new[] { "onBannerShownEvent", "OnConfigurationReady", "OnSplashConfigurationLoaded", "OnPsdkReady" })
            demos.SendMessage(message);
        // The log holds only demo output here, and OnPsdkReady writes two lines from two
        // components.
        Assert.Equal(new[] { "Banners - onBannerShownEvent", "PublishingSDKCoreDemo - OnConfigurationReady",
            "DemoAll::OnSplashConfigurationLoaded !", "PublishingSDKCoreDemo - OnPsdkReady", "OnPsdkReady !" },
            log.ToString().Trim().Split('\n'));
        Assert.Equal(new[] { 1 }, loaded);

        // Built inactive so both targets are wired before activation switches onObject off.
        var toggle = Make("Toggle", false).AddComponent<ToggleButton>();
        toggle.onObject = Make("On");
        toggle.offObject = Make("Off");
        toggle.gameObject.SetActive(true);
        Assert.False(toggle.onObject.activeSelf);
        toggle.Toggle();
        Assert.True(toggle.onObject.activeSelf && !toggle.offObject.activeSelf);

        var box = Make("Box");
        box.transform.position = new Vector3(1, 2, 3);
        var reset = box.AddComponent<TransformReset>();
        var squeeze = box.AddComponent<SqueezeForIphoneX>();
        squeeze.scaleValue = new Vector2(0.5f, 1);
        squeeze.Squeeze();
        // The scale vector sets x and y, and z keeps 1.
        Assert.Equal(new Vector3(0.5f, 1, 1), box.transform.localScale);
        box.AddComponent<RandomizeTransformData>().PositionRange = new Vector3(0, 0, 2);
        box.GetComponent<RandomizeTransformData>().Initialize();
        // The start z of 3 shifted by up to ±2 lands between 1 and 5.
        Assert.InRange(box.transform.localPosition.z, 1f, 5f);
        // Reset restores the position and unit scale the box had when TransformReset was added.
        reset.Reset();
        Assert.Equal(new Vector3(1, 2, 3), box.transform.position);
        Assert.Equal(Vector3.one, box.transform.localScale);

        Make("Frames").AddComponent<FramerateManager>();
        Assert.Equal(60, Application.targetFrameRate);
        var cube = Make("Cube").AddComponent<NativeCampaignDemoSceneCubeRotator>();
        Engine.Run(1);
        // One second of running turns the cube 2 degrees about y.
        Assert.Equal(2f, cube.transform.eulerAngles.y, 2);

        var sound = Make("Sound").AddComponent<SoundManager>();
        sound.sfxSource = sound.gameObject.AddComponent<AudioSource>();
        var clips = new[] { "a", "b" }.Select(n => AudioClip.Create(n, 1, 1, 1, false)).ToArray();
        sound.RandomizeSfx(clips);
        Assert.Contains(sound.sfxSource.clip, clips);
        // Pitch is varied by at most 0.05 around 1.
        Assert.InRange(sound.sfxSource.pitch, 0.95f, 1.05f);

        Make("Quit").AddComponent<QuitApplication>();
        Engine.Quit();
        Assert.True(Engine.QuitRequested);
    }
}
