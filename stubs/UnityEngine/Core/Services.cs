// Stand-in for the engine's static services: Time, Application, Screen, Input (state set by
// UnityEngine.Engine), and their enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD, fixedTimeD;
        internal static bool inFixedStep;
        static float fixedDelta = 0.02f, scale = 1f;
        public static float time => (float)(inFixedStep ? fixedTimeD : timeD);
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static float fixedDeltaTime { get => fixedDelta; set => fixedDelta = Math.Max(0.0001f, value); }
        /// <summary>
        /// Negative values become 0 and there is no upper limit here, unlike Unity, which rejects
        /// values outside 0 to 100 with an error.
        /// </summary>
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount { get; internal set; }
        internal static void Reset()
        {
            timeD = unscaledTimeD = fixedTimeD = 0; inFixedStep = false;
            fixedDelta = 0.02f; scale = 1f; deltaTime = unscaledDeltaTime = 0f; frameCount = 0;
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static bool quitRequested;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor => false;
        /// <summary>
        /// Always Android in this stub, and isEditor always false, whatever the machine, while
        /// Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string streamingAssetsPath => Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        /// <summary>
        /// Read from the NETWORK_REACHABILITY variable (a name or number), defaulting to LAN,
        /// unlike Unity, which asks the device.
        /// </summary>
        public static NetworkReachability internetReachability =>
            Enum.TryParse(Environment.GetEnvironmentVariable("NETWORK_REACHABILITY"), out NetworkReachability r) && Enum.IsDefined(r)
                ? r : NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only sets quitRequested and logs, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void LoadLevel(int index)
        {
            // Hands the index to Engine.SceneLoader or just logs, while Unity loads that scene
            // itself.
            if (Engine.SceneLoader != null) Engine.SceneLoader(index);
            else Debug.Log("Application.LoadLevel: " + index);
        }
        internal static void Reset() { quitRequested = false; targetFrameRate = -1; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1080 by 1920 in this stub, whatever the display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }
    public static class Input
    {
        internal class KeyState { public bool down; public int downFrame = -1; }
        internal static readonly Dictionary<KeyCode, KeyState> keys = new Dictionary<KeyCode, KeyState>();
        internal static Vector3 pointerPosition;

        internal static KeyState State(KeyCode k) { if (!keys.TryGetValue(k, out var s)) keys[k] = s = new KeyState(); return s; }
        internal static void Set(KeyCode k, bool down)
        {
            var s = State(k);
            if (s.down == down) return;
            s.down = down;
            if (down) s.downFrame = Time.frameCount;
        }
        internal static bool PointerWentDown => State(KeyCode.Mouse0).downFrame == Time.frameCount;
        internal static void Reset() { keys.Clear(); pointerPosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => State(key).down;
        public static bool GetKeyDown(KeyCode key) => State(key).downFrame == Time.frameCount;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => pointerPosition;
    }
}
