using HyperCasual.Runtime;

using System;

using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component for displaying various debug information during level segeamm.
    /// </summary>
    public class LevelDebugDisplay : MonoBehaviour
    {
        #region Properties

        public Text LevelNameDisplay;
        public Text SegmentNameDisplay;
        public Text SegmentCountDisplay;
        public Text FPSDisplay;

        public RunManager Run
        {
            get
            {
                return RunManager.Instance;
            }
        }

        public Coin Player
        {
            get
            {
                return Coin.Instance;
            }
        }

        /// <summary>
        /// Exponentially smoothed frame time that moves 10% toward each new sample, so the readout
        /// does not flicker.
        /// </summary>
        public float DeltaTime { get; private set; }

        #endregion

        #region Unity API

        // Called when the GameObject is initialized.
        public void Awake()
        {
            this.LevelNameDisplay.text = string.Empty;
            this.SegmentNameDisplay.text = string.Empty;
            this.SegmentCountDisplay.text = string.Empty;
            this.FPSDisplay.text = string.Empty;
        }

        // Called before the first frame update.
        public void Start()
        {
            this.Run.RunInitialized += this.HandleRunInitialized;
            this.Run.EnteringSegment += this.HandleEnteringSegment;
        }

        // Handles entering segment event updating the segment name and count.
        private void HandleEnteringSegment(object sender, EventArgs args)
        {
            // No active segment, or a bare "Segment" name, is shown as "StartSegment".
            var segment_name = RunManager.Instance.GetLastActiveSegment() ?? "StartSegment";
            segment_name = segment_name == "Segment" ? "StartSegment" : segment_name;
            this.SegmentNameDisplay.text = segment_name;
         
            var layout = this.Run.GetComponent<LevelLayoutManager>();
            // Shown as current/total; for example, "3/12".
            this.SegmentCountDisplay.text = $"{layout.CurrentSegmentIndex}/{layout.LayoutTemplate.Count}";
        }

        // Handles run initialized event setting the level name and segment count.
        private void HandleRunInitialized(object sender, EventArgs args)
        {
            var funnel = this.Run.GetComponent<LevelFunnelManager>();
            this.LevelNameDisplay.text = $"{funnel.LevelList.name}";

            var layout = this.Run.GetComponent<LevelLayoutManager>();
            var segment_name = RunManager.Instance.GetLastActiveSegment() ?? "StartSegment";
            segment_name = segment_name == "Segment" ? "StartSegment" : segment_name;
            this.SegmentNameDisplay.text = segment_name;
            // The count restarts at 1 on each new run.
            this.SegmentCountDisplay.text = $"1/{layout.LayoutTemplate.Count}";
        }

        // Called every frame, smoothing the frame time.
        public void Update()
        {
            // With 60 fps frames (0.0167 s), the value settles toward 0.0167 over roughly 20
            // frames.
            this.DeltaTime += (Time.unscaledDeltaTime - this.DeltaTime) * 0.1f;
        }

        // Called after all updates every frame, showing the frame rate.
        public void LateUpdate()
        {
            // For example, 0.0167 s shows as "60fps [16.7ms]".
            var ms = this.DeltaTime * 1000.0f;
            var fps = 1.0f / this.DeltaTime;
            this.FPSDisplay.text = $"{fps:0.}fps\n[{ms:0.0}ms]";
        }

        #endregion
    }
}
