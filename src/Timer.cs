/*
 * Counts fixed-step time toward a duration for Mover. Reset starts a run at startRatio of the
 * duration; Ratio() gives progress in 0..1. When the duration is reached TimerComplete is raised:
 * a repeating timer then wraps round and goes on, a single one stops at ratio 1.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public event Action TimerComplete = delegate { };

    float duration;
    float elapsed;
    bool repeat;
    bool running;

    public void Reset(float duration, float startRatio, bool repeat)
    {
        this.duration = duration;
        this.repeat = repeat;
        elapsed = startRatio * duration;
        running = true;
    }

    public float Ratio()
    {
        return Mathf.Clamp01(elapsed / duration);
    }

    void FixedUpdate()
    {
        if (!running) return;

        elapsed += Time.fixedDeltaTime;
        if (elapsed < duration) return;

        if (repeat)
        {
            elapsed %= duration;
        }
        else
        {
            elapsed = duration;
            running = false;
        }
        TimerComplete();
    }
}
