using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
	/// <summary>
	/// RetryCurrentLevelOnClick, used for retrying the current level when clicked
	/// </summary>
	public class RetryCurrentLevelOnClick : MonoBehaviour
	{

		public void Awake()
		{
			GetComponent<Button>().onClick.AddListener(HandleClick);
		}

		public void OnEnable()
		{
			GetComponent<Button>().interactable = true;
		}
		/// <summary>
		/// HandleClick, called when the button is selected
		/// </summary>
		private void HandleClick()
		{
			Debug.LogFormat("Retrying Current Level");
			// Disabled until the next OnEnable so that repeated taps cannot start several retries.
			GetComponent<Button>().interactable = false;
			RunManager.Instance.InitializeRetryRun();
		}
	}
}
