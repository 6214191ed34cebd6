using UnityEngine;
using TMPro;
using System;

namespace CoinRush.Components
{
	/// <summary>
	/// PercentageCompletedDisplay, used for percentage display
	/// </summary>
	public class PercentageCompletedDisplay : MonoBehaviour, IInitializable
	{
		public GameObject Display;
		public RunManager Run { get { return RunManager.Instance; } }
		//	Represents the progress percentage
		private int levelPercentage;

		/// <summary>
		/// Initialize, sets run fail event
		/// </summary>
		public void Initialize()
		{
			// Subscribed here rather than in Awake; the text updates only once Initialize has been
			// called.
			Run.RunFailed += HandleRunFailed;
		}

		/// <summary>
		/// updates the UI text
		/// </summary>
		private void HandleRunFailed(object sender, EventArgs args)
		{
			// Truncated, not rounded: 0.999 progress shows as 99%.
			levelPercentage = (int)(RunManager.Instance.currentLevelProgress * 100);
			Display.GetComponent<TextMeshProUGUI>().text = string.Format("{0}%", levelPercentage);
		}
		
		/// <summary>
		/// Returns 0 until the first failure.
		/// </summary>
		public int GetLevelPercentage()
		{
			return levelPercentage;
		}
	}
}
