using UnityEngine.UI;
using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing a button to select a a test segment.
    /// </summary>
    public class SegmentSelectionButton : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Index is the segment's position in the test package, and it is what gets stored in
        /// TestIndexes.
        /// </summary>
        public int Index;
        public GameObject Segment;

        public static RunManager Run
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
            this.RefreshColor();
        }

        #endregion

        #region Public Methods

        // Initializes the button with the given index and segment.
        public SegmentSelectionButton Initialize(int index, GameObject segment)
        {
            this.name = segment.name;
            this.Index = index;
            this.Segment = segment;

            this.GetComponent<Button>().onClick.AddListener(this.HandleButtonClick);
            this.GetComponentInChildren<Text>().text = segment.name;
            this.RefreshColor();
            this.RefreshText();
            return this;
        }

        // Handles the click event of the button.
        private void HandleButtonClick()
        {
            var layout = SegmentSelectionButton.Run.GetComponent<LevelLayoutManager>();
            var selected = layout.TestIndexes.Contains(this.Index);

            if (selected)
            {
                this.GetComponent<Image>().color = Color.white;
                layout.TestIndexes.Remove(this.Index);

            }
            else
            {
                this.GetComponent<Image>().color = Color.yellow;
                layout.TestIndexes.Add(this.Index);
            }
        }

        // Refreshes the text displayed on the button.
        public void RefreshText()
        {
            var layout = SegmentSelectionButton.Run.GetComponent<LevelLayoutManager>();
            var selected = layout.TestIndexes.Contains(this.Index);
            // Selected buttons show their order in TestIndexes; for example, "Ramp [0]" is played
            // first.
            var display_text = !selected ? this.Segment.name : $"{this.Segment.name} [{layout.TestIndexes.IndexOf(this.Index)}]";
            this.GetComponentInChildren<Text>().text = display_text;
        }

        // Refreshes the color of the button.
        private void RefreshColor()
        {
            // The colour comes from the shared TestIndexes, so it stays correct after the list
            // changes while this button was hidden.
            var layout = RunManager.Instance.GetComponent<LevelLayoutManager>();
            var selected = layout.TestIndexes.Contains(this.Index);
            this.GetComponent<Image>().color = !selected ? Color.white : Color.yellow;
        }

        #endregion
    }
}
