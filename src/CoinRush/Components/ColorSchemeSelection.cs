/*
 * Builds one button per scheme in the layout manager's scheme map, each cloned from a hidden
 * template, and lets the player pick a scheme that overrides the layout's own. A click updates the
 * static Scheme, which all instances share, and recolors every button. It then applies the
 * resulting scheme to the fog, the main camera background and each segment of the current layout.
 * Clicking the already selected button clears the override, so the layout's scheme applies again.
 */
using System.Collections.Generic;

using CoinRush.Data;
using CoinRush.Extensions;

using HyperCasual.Extensions;

using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// Allows the user to manually select the color scheme of the level, overriding the layout's own scheme.
    /// </summary>
    public class ColorSchemeSelection : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Static and shared across instances; null means no override is chosen, and SetScheme then
        /// falls back to the layout's scheme.
        /// </summary>
        public static ColorSchemeData Scheme { get; private set; } = null;

        public GameObject Template;

        public List<ColorSchemeButton> Buttons;

        public RunManager Run
        {
            get
            {
                return RunManager.Instance;
            }
        }

        #endregion

        #region Unity API

        // Called when the GameObject is initialized.
        public void Awake()
        {
            // The template is only a source for clones, so it stays hidden; each clone is switched
            // on explicitly after it is created.
            this.Template.SetActiveState(false);
            this.GenerateButtons();
        }

        #endregion

        #region Private Methods

        // Generates the buttons corresponding to the available color schemes.
        private void GenerateButtons()
        {
            this.Buttons = new List<ColorSchemeButton>();

            var layout = this.Run.GetComponent<LevelLayoutManager>();

            var parent = this.Template.transform.parent;
            var map = layout.SchemeMap;

            for (var i = 0; i < map.AvailableSchemes.Count; i++)
            {
                var scheme = map.AvailableSchemes[i];

                var button_entity = Object.Instantiate(this.Template);
                // SetParent keeps world position by default, so the clone's local Z is zeroed and
                // the template's local scale copied to line it up with its siblings.
                button_entity.transform.SetParent(parent);
                button_entity.transform.SetLocalPositionZ(0.0f);
                button_entity.transform.localScale = this.Template.transform.localScale;
                button_entity.SetActive(true);

                button_entity
                    .AddComponent<ColorSchemeButton>()
                    .Initialize(i, scheme);

                // button_entity is declared inside the loop body, so each lambda captures its own
                // clone, not the last one created.
                button_entity.GetComponent<Button>().onClick.AddListener(() => this.HandleSelected(button_entity));
                this.Buttons.Add(button_entity.GetComponent<ColorSchemeButton>());
            }
        }

        // Handles the selection of a color scheme.
        private void HandleSelected(GameObject sender)
        {
            // Example with buttons A and B and Scheme null: clicking B leaves A white and sets
            // Scheme to B's scheme with B yellow; clicking B again hits the branch below, so B
            // turns white and Scheme goes back to null.
            foreach (var button in this.Buttons)
            {
                var selected = button.gameObject == sender;

                if(selected && ColorSchemeSelection.Scheme == button.Scheme)
                {
                    selected = false;
                    ColorSchemeSelection.Scheme = null;
                }

                button.GetComponent<Image>().color = !selected ? Color.white : Color.yellow;
                // Only the clicked button can write Scheme here, so a scheme set by an earlier
                // button in the loop is replaced when the clicked button is reached.
                ColorSchemeSelection.Scheme = !selected ? ColorSchemeSelection.Scheme : button.Scheme;
            }

            this.SetScheme();
        }

        // Sets the color scheme for the level.
        private void SetScheme()
        {
            var layout = this.Run.GetComponent<LevelLayoutManager>();

            var target_scheme = ColorSchemeSelection.Scheme ?? layout.ColorScheme;

            RenderSettings.fogColor = target_scheme.FogColor;
            this.Run.GetComponent<LevelCamaraManager>().MainCamera
                .GetComponent<Camera>()
                .backgroundColor = target_scheme.BackgroundColor;

            foreach (var segment in layout.Layout)
            {
                segment.GetComponent<Segment>().UpdateScheme(target_scheme);
            }
        }

        #endregion
    }
}
