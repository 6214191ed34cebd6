/*
 * Shows a smoothed frame rate and frame time in a UI Text, averaged in Update and drawn in
 * LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasualCore.Components.DebugComponents
{
    public class FPSCounter : MonoBehaviour
    {
        public Text Display;
        public float DeltaTime { get; private set; }

        public void Update()
        {
            // Moving average that shifts 10% toward the latest unscaled delta each frame, so a
            // value of 0.02 with a new delta of 0.03 becomes 0.021.
            DeltaTime += (Time.unscaledDeltaTime - DeltaTime) * 0.1f;
        }

        public void LateUpdate()
        {
            float msec = DeltaTime * 1000.0f;
            float fps = 1.0f / DeltaTime;
            // Index 1 puts fps first with no decimals, then milliseconds to one decimal, as in
            // "60fps [16.7ms]".
            Display.text = string.Format("{1:0.}fps\n[{0:0.0}ms]", msec, fps);
        }
    }
} 
