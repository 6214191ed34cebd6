using CoinRush.Data;

using UnityEngine.UI;
using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing a button to select a color scheme for the level.
    /// </summary>
    public class ColorSchemeButton : MonoBehaviour
    {
        #region Public Variables

        // The index of the color scheme.
        public int Index;

        // The color scheme data.
        public ColorSchemeData Scheme;

        #endregion

        #region Public Methods

        // Initializes the button with the given index and color scheme.
        public ColorSchemeButton Initialize(int index, ColorSchemeData scheme)
        {
            this.name = scheme.name;
            this.Index = index;
            this.Scheme = scheme;
            this.GetComponentInChildren<Text>().text = scheme.name;
            return this;
        }

        #endregion
    }
}
