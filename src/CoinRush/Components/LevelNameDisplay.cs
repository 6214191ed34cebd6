using Initializable;

using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component for displaying the level name on the UI.
    /// </summary>
    public class LevelNameDisplay : MonoBehaviour, IInitializable
    {
        #region Properties

        public GameObject Display;

        public RunManager Run
        {
            get
            {
                return RunManager.Instance;
            }
        }

        #endregion

        #region Public Methods

        // Initializes the level name display.
        public void Initialize()
        {
            this.Run.RunStarting += this.ShowLevelName;
        }

        // Shows the level name on the UI display.
        private void ShowLevelName(object sender, System.EventArgs args)
        {
            var current_level = this.Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;
            // CurrentLevel is 0-based, so 1 is added for display.
            this.Display.GetComponent<TMPro.TextMeshProUGUI>().text = (current_level + 1).ToString();
        }

        #endregion
    }
}
