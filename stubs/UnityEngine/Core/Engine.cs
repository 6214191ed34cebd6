// Stand-in for the engine's player loop: the public test/host entry UnityEngine.Engine (Frame, Run,
// Reset, input, pause/quit) and the object registries the loop walks.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime { get; set; } = 1f / 60f;
        public static Action<int> SceneLoader { get; set; }
        public static bool QuitRequested => Application.quitRequested;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
        internal static readonly List<(Object obj, double time)> pendingDestroys = new List<(Object, double)>();
        static double fixedAccumulator;

        static void Each(string message, Func<Behaviour, bool> when, object arg = null)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && when(b) && Messages.Has(b.GetType(), message)) Messages.Send(b, message, arg);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (var b in behaviours.ToArray())
                {
                    if (b.destroyed || !b.live || b.started) continue;
                    b.started = any = true;
                    Messages.Send(b, "Start", null);
                }
                if (!any) return;
            }
        }

        public static void Frame()
        {
            float dt = FrameTime, scaled = dt * Time.timeScale;
            Time.unscaledTimeD += dt;
            Time.timeD += scaled;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = scaled;
            RunStarts();

            fixedAccumulator += scaled;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.deltaTime = Time.fixedDeltaTime;
                try
                {
                    Each("FixedUpdate", b => b.live && b.started);
                    Physics.Simulate(Time.fixedDeltaTime);
                    Coroutines.Resume(2);
                }
                finally { Time.inFixedStep = false; }
            }
            Time.deltaTime = scaled;

            RunStarts();
            if (Input.PointerWentDown) PointerDown();
            Each("Update", b => b.live && b.started);
            Invokes.Run();
            Coroutines.Resume(0);
            Each("LateUpdate", b => b.live && b.started);
            Coroutines.Resume(1);
            ProcessDestroys();
            Time.frameCount++;
        }

        static void PointerDown()
        {
            var data = new PointerEventData(null) { position = Input.pointerPosition };
            // Every active handler gets the event whatever the pointer position, while Unity's
            // EventSystem raycasts and sends OnPointerDown only to the object under the pointer.
            foreach (var g in gameObjects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (c is IPointerDownHandler h && !c.destroyed && !(c is Behaviour b && !b.live))
                    {
                        try { h.OnPointerDown(data); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
            }
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10 && pendingDestroys.Count > 0; pass++)
            {
                var due = pendingDestroys.FindAll(p => p.time <= Time.timeD);
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.time <= Time.timeD);
                foreach (var p in due) Lifecycle.DestroyNow(p.obj);
            }
            gameObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            scriptables.RemoveAll(s => s.destroyed);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 5 && (gameObjects.Exists(g => !g.destroyed) || scriptables.Exists(s => !s.destroyed)); pass++)
            {
                foreach (var g in gameObjects.ToArray())
                    if (!g.destroyed && g.tr.parentT == null) Lifecycle.DestroyNow(g);
                foreach (var s in scriptables.ToArray()) Lifecycle.DestroyNow(s);
            }
            gameObjects.Clear(); behaviours.Clear(); scriptables.Clear(); pendingDestroys.Clear();
            Coroutines.all.Clear();
            Invokes.Clear();
            Physics.Reset();
            Time.Reset();
            fixedAccumulator = 0;
            Input.Reset();
            Application.Reset();
            PlayerPrefs.Load();
        }

        public static void SetPointer(bool down, Vector3 screenPosition)
        {
            Input.pointerPosition = screenPosition;
            Input.Set(KeyCode.Mouse0, down);
        }

        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);

        public static void ApplicationPause(bool paused) =>
            Each("OnApplicationPause", b => b is MonoBehaviour && b.go.activeInHierarchy, paused);

        public static void Quit()
        {
            Each("OnApplicationQuit", b => b is MonoBehaviour && b.go.activeInHierarchy);
            PlayerPrefs.Save();
        }
    }
}
