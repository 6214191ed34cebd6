/*
 * Builds one toggle button per segment in the layout manager's test package, but only when testing
 * segments is enabled. On request it rebuilds the level from the segments chosen. Each
 * SegmentSelectionButton adds or removes its own index in the layout's shared TestIndexes list.
 * This component also listens to every click so that all button labels show their current position
 * in that list. CreateNewLayout does nothing while the level-completed menu is shown or when no
 * segment is chosen.
 */
using System.Collections.Generic;
using CoinRush.Utilities;
using HyperCasual.Extensions;

using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component for handling the selection of test segments.
    /// </summary>
    public class TestSegmentSelection : MonoBehaviour
    {
        #region Properties

        public GameObject Template;

        public List<SegmentSelectionButton> Buttons;

        public RunManager Run
        {
            get
            {
                return RunManager.Instance;
            }
        }

        #endregion

        #region Public Methods

        // Rebuilds the level with the selected test segments.
        public void CreateNewLayout()
        {
            var interfaceManager = this.Run.GetComponent<LevelInterfaceManager>();

            // Rebuilding is blocked while the level-completed menu is visible.
            if(interfaceManager.LevelCompletedMenu.activeSelf)
            {
                return;
            }

            var layout = this.Run.GetComponent<LevelLayoutManager>();

            // With no chosen indexes there is nothing to build the test layout from, so the
            // refresh is skipped.
            if (layout.TestIndexes.Count > 0)
            {
                DebugLevelRefresh.Perform();
            }
        }

        #endregion

        #region Unity API

        // Called when the GameObject is initialized.
        public void Awake()
        {
            this.Template.SetActiveState(false);
            this.GenerateButtons();
        }

        #endregion

        #region Private Methods

        // Generates the buttons corresponding to the test segments.
        private void GenerateButtons()
        {
            this.Buttons = new List<SegmentSelectionButton>();

            var layout = this.Run.GetComponent<LevelLayoutManager>();

            // When testing is disabled Buttons stays an empty list, not null, so HandleIndexChange
            // simply loops over nothing.
            if (!layout.TestingSegmentsEnabled)
            {
                return;
            }

            var parent = this.Template.transform.parent;
            var package = layout.TestPackage;

            for(var i = 0; i < package.Target.Segments.Count; i++)
            {
                var segment = package.Target.Segments[i];

                var button_entity = Object.Instantiate(this.Template);
                button_entity.transform.SetParent(parent);
                button_entity.transform.SetLocalPositionZ(0.0f);
                button_entity.transform.localScale = this.Template.transform.localScale;
                button_entity.SetActive(true);

                button_entity
                    .AddComponent<SegmentSelectionButton>()
                    .Initialize(i, segment);

                // This listener is added after the one the button registers in Initialize, so it
                // runs after TestIndexes has changed and the labels show the new order.
                button_entity.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(this.HandleIndexChange);
                this.Buttons.Add(button_entity.GetComponent<SegmentSelectionButton>());
            }
        }

        // Handles the change of test segment index.
        private void HandleIndexChange()
        {
            foreach (var button in this.Buttons)
            {
                // Every label is refreshed because one removal shifts the others, e.g. choosing
                // segments 4 then 1 labels them [0] and [1], and deselecting 4 relabels 1 as [0].
                button.RefreshText();
            }
        }

        #endregion
    }
}
