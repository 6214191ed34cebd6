using CoinRush.Data;

using UnityEngine.UI;
using UnityEngine;
using CoinRush.Utilities;

namespace CoinRush.Components
{
    /// <summary>
    /// Debug control for jumping to a level. The input and display are 1-based, while stored levels
    /// are 0-based.
    /// </summary>
    public class DebugLevelSelection : MonoBehaviour
    { 
        #region Properties

        public InputField LevelInput;

        public Text CurrentLevelDisplay;

        #endregion

        #region Unity API

        // Called when the GameObject becomes enabled and active.
        public void OnEnable()
        {
            this.RefreshText();
        }

        #endregion

        #region Public Methods

        // Sets the level to the value specified within the input.
        public void SetLevel()
        {
            // Values below 1 are clamped to 1; for example, input 5 stores level 4.
            var input = int.Parse(this.LevelInput.text);

            if (input <= 1)
            {
                input = 1;
            }

            GamePrefs.SetCurrentLevel(input - 1);
            this.RefreshText();

            // The funnel's current level and its generator are updated too, so the refresh that
            // follows builds the new level's layout without a restart.
            RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel = input - 1;
            RunManager.Instance.GetComponent<LevelFunnelManager>().InitializeForRun();
            DebugLevelRefresh.Perform();
        }

        #endregion

        #region Private Methods

        // Refreshes the display info.
        private void RefreshText()
        {
            // Stored levels are 0-based, so 1 is added for display.
            var level = GamePrefs.GetCurrentLevel() + 1;
            this.CurrentLevelDisplay.text = $"Current Level: {level}";
            this.LevelInput.text = level.ToString();
        }

        #endregion
    }
}
