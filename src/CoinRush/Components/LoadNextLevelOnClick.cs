using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// LoadNextLevelOnClick, used for progressing to the next level
    /// </summary>
    public class LoadNextLevelOnClick : MonoBehaviour
    {
		public static RunManager Run { get { return RunManager.Instance; } }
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
			// The screen is popped before the next level starts, and the button is disabled so
			// that a second tap cannot start another level.
			LevelInterfaceManager.Instance.PopScreen();
			Debug.LogFormat("Loading Next Level");
			GetComponent<Button>().interactable = false;
			Run.StartNextLevel();
        }
    }
}
