/*
 * Shows a smoothed frame time and frame rate in a UI Text. Update folds each unscaled frame time
 * into a moving average, and LateUpdate formats the result.
 */
using UnityEngine;

namespace HyperCasual
{
    public class FramerateDisplay : MonoBehaviour
    {
        [Tooltip("If null on awake will attempt to get text component from owner")]
        public UnityEngine.UI.Text Display;

        float _accumulated;

        public void Awake()
        {
            Display ??= GetComponent<UnityEngine.UI.Text>();
        }

        public void Update()
        {
            // Each frame moves the average 10% of the way toward the new time, so 0.020 followed
            // by 0.030 gives 0.021. The average starts at 0, so early fps readings are very large.
            _accumulated += (Time.unscaledDeltaTime - _accumulated) * 0.1f;
        }

        public void LateUpdate()
        {
            var ms = _accumulated * 1000.0f;
            var fps = 1.0f / _accumulated;
            Display.text = string.Format("{1:0.}fps\n[{0:0.0}ms]", ms, fps);
        }
    }
}
