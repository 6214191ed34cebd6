// Stand-in for the LeanTween tweening library: linear tweens of a value or of a GameObject's world
// x position, advanced each frame in scaled time by a hidden runner object (made on first use and
// again after the old one is destroyed); a tween whose GameObject is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    private readonly GameObject target;
    private readonly Func<float> start;
    private readonly float to, time;
    private readonly Action<float> onUpdate;
    private Action onComplete;
    private float from, elapsed;
    private bool started;

    internal LTDescr(GameObject target, Func<float> start, float to, float time, Action<float> onUpdate)
    {
        this.target = target;
        this.start = start;
        this.to = to;
        this.time = time;
        this.onUpdate = onUpdate;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Returns true once the tween has finished (or its GameObject is gone).
    internal bool Advance(float deltaTime)
    {
        if (target == null) return true;
        if (!started) { from = start(); started = true; }
        elapsed += deltaTime;
        float ratio = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
        onUpdate(from + (to - from) * ratio);
        if (ratio < 1f) return false;
        onComplete?.Invoke();
        return true;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        var transform = gameObject.transform;
        return Add(new LTDescr(gameObject, () => transform.position.x, to, time, x =>
        {
            var position = transform.position;
            position.x = x;
            transform.position = position;
        }));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, () => from, to, time, callOnUpdate));
    }

    private static LTDescr Add(LTDescr tween)
    {
        if (runner == null) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        runner.tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        // Indexed loop: a completion callback may start new tweens, which are appended.
        for (int i = 0; i < tweens.Count;)
        {
            if (tweens[i].Advance(Time.deltaTime)) tweens.RemoveAt(i);
            else i++;
        }
    }
}
