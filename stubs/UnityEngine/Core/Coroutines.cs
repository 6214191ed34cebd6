// Stand-in for the engine's coroutines and yield instructions, and the Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double waitUntil;
        internal int stepFrame;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // The deadline is counted on the simulated unscaled clock, which moves only by
                // FrameTime in each Engine.Frame, while Unity's WaitForSecondsRealtime counts real
                // time since startup, so here the wait ends only as frames are run.
                if (until < 0) until = Time.unscaledTimeD + waitTime;
                if (Time.unscaledTimeD < until) return true;
                until = -1;
                return false;
            }
        }
        public override void Reset() => until = -1;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            all.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c) { c.done = true; all.Remove(c); }
        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (var c in all) if (match(c)) c.done = true;
            all.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!moved) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.stepFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.waitUntil = Time.timeD + w.seconds;
                return;
            }
            c.done = true;
            all.Remove(c);
        }

        static bool Alive(Coroutine c) => !c.done && !c.owner.destroyed && c.owner.go.activeInHierarchy;

        // Resumes the coroutines waiting in the given phase: 0 = after Update, 1 = end of frame, 2 = after a fixed step.
        internal static void Resume(int phase)
        {
            foreach (var c in all.ToArray())
            {
                if (!Alive(c)) { if (!c.done) Stop(c); continue; }
                bool due = c.wait switch
                {
                    WaitForEndOfFrame _ => phase == 1,
                    WaitForFixedUpdate _ => phase == 2,
                    Coroutine other => phase == 0 && other.done,
                    WaitForSeconds _ => phase == 0 && c.stepFrame < Time.frameCount && Time.timeD >= c.waitUntil,
                    _ => phase == 0 && c.stepFrame < Time.frameCount,
                };
                if (due) Step(c);
            }
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string name; public double time; public float repeat; }
        static readonly List<Entry> all = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float delay, float repeat) =>
            all.Add(new Entry { owner = owner, name = name, time = Time.timeD + Math.Max(0f, delay), repeat = repeat });
        internal static void Cancel(MonoBehaviour owner, string name) => all.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
        internal static void Clear() => all.Clear();

        internal static void Run()
        {
            foreach (var e in all.ToArray())
            {
                if (e.time > Time.timeD || !all.Contains(e)) continue;
                if (e.owner.destroyed) { all.Remove(e); continue; }
                if (!e.owner.go.activeInHierarchy) continue;
                if (e.repeat > 0) e.time += e.repeat; else all.Remove(e);
                if (!Messages.Send(e.owner, e.name, null))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
            }
        }
    }
}
