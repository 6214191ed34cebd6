/*
 * Drives the in-run progress slider and the current and next level number labels. Start subscribes
 * to revive, run-start and coin-death events and caches the layout's level size. Each frame,
 * unless the run has failed, Update adds the stored offset to the coin's z position, divides by
 * the level size, writes the result to the slider and raises ReportCurrentProgress. A death
 * freezes progress and stores the last coin position as the offset, and a revive pulls that offset
 * back by 20.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using CoinRush.Extensions;

namespace CoinRush.Components
{
	/// <summary>
	/// LevelProgressDisplay, used for level progression
	/// </summary>
	public class LevelProgressDisplay : MonoBehaviour
	{
		public GameObject CurrentDisplay;
        public GameObject NextDisplay;
        public Slider Slider;

		public LevelLayoutManager LayoutManager;

		
		/// <summary>
		/// Divisor for progress; a zero value makes the float division yield infinity or NaN
		/// instead of throwing.
		/// </summary>
		private float levelSize;
		/// <summary>
		/// Offset added to the coin's z, so progress carries over into a continued run.
		/// </summary>
		private float lastCoinPos;
		private bool levelFailed;

		public RunManager Run { get { return RunManager.Instance; } }
        /// <summary>
        /// Starts as an empty delegate so Update can raise it with no subscribers.
        /// </summary>
        public static event Action<float> ReportCurrentProgress = delegate { };

		public void Start()
		{
			levelFailed = false;
			LayoutManager = RunManager.Instance.GetComponent<LevelLayoutManager>();
			RunManager.CoinRevived += HandleCoinRevival;
            Run.RunStarting += InitializeForRun;
            Coin.Instance.Died += (sender, args) => HandleRunFailed();
			RunManager.Instance.RunStarting += (sender, e) => HandleRunStarting();
			levelSize = LayoutManager.LevelSize;
		}

		private void HandleCoinRevival()
		{
			// Example: an offset of 150 from the last death becomes 130 after a revive.
			lastCoinPos -= 20;
		}

		private void HandleRunFailed()
		{
			levelFailed = true;
			lastCoinPos = RunManager.Instance.GetLastCoinPosition().z;
		}

		private void HandleRunStarting()
		{
			levelFailed = false;
		}

        private void InitializeForRun(object sender, EventArgs args)
        {
            Slider.value = 0;
            // CurrentLevel is zero-based, so index 0 shows "1" and the next label shows "2".
            var current = Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel + 1;
            CurrentDisplay.GetComponent<TextMeshProUGUI>().text = current.ToString();
            var next = current + 1;
            NextDisplay.GetComponent<TextMeshProUGUI>().text = next.ToString();

            // Any other start type keeps the earlier offset and level size, so progress resumes
            // where it stopped.
            if (RunManager.Instance.StartType == Enums.RunStartType.New || 
				RunManager.Instance.StartType == Enums.RunStartType.Retry)
            {
				lastCoinPos = 0;
				levelSize = LayoutManager.LevelSize;
			}
		}

		 void OnDestroy ()
		 {
			RunManager.CoinRevived -= HandleCoinRevival;
		}
		public void PauseBtnClicked()
		{
			if (!RunManager.Instance.IsPauseBlocked())
			{
				RunManager.Instance.PauseGame(true);
			}
		}

        public void Update()
        {
            // Once failed, the slider holds its last value until a run starts again.
            if (levelFailed) { return; }
			var currentPos = lastCoinPos + Coin.Instance.transform.position.z;
			// Example: offset 0, coin z 50 and level size 200 give 0.25.
			var progress = currentPos / levelSize;
			Slider.value = progress;

            ReportCurrentProgress(progress);
        }
	}
}
