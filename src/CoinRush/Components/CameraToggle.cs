using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing a UI control for toggling between different camera perspectives.
    /// </summary>
    public class CameraToggle : MonoBehaviour
    {
        #region Properties

        public RunManager Run
        {
            get
            {
                return RunManager.Instance;
            }
        }

        #endregion

        #region Unity API

        // Called when the GameObject becomes enabled and active.
        public void OnEnable()
        {
            this.GetComponentInChildren<Text>().text = this.Run.GetComponent<LevelCamaraManager>().GetActiveTarget().name;
        }

        #endregion

        #region Private Methods

        // Called when the UI button is clicked.
        private void HandleClick()
        {
            this.Run.GetComponent<LevelCamaraManager>().ChangeCamera();
            this.GetComponentInChildren<Text>().text = this.Run.GetComponent<LevelCamaraManager>().GetActiveTarget().name;
        }

        #endregion

        #region Unity API

        // Called when the GameObject is initialized.
        public void Awake()
        {
            this.GetComponent<Button>().onClick.AddListener(this.HandleClick);
        }

        #endregion
    }
}
