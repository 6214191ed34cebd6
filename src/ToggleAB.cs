using CoinRush.Components.ABTest;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Unity component for toggling between A/B test states.
/// </summary>
public class ToggleAB : MonoBehaviour
{
    #region Properties

    public Button Button;

    /// <summary>
    /// Local copy of the config's B-test state; it is re-read on enable so it cannot drift from the
    /// config.
    /// </summary>
    private bool abTestActive;

    #endregion

    #region Public Methods

    // Toggles the A/B test state.
    public void Toggle()
    {
        if (!LevelOptimizationConfig.Exists)
        {
            return;
        }

        this.abTestActive = !this.abTestActive;
        LevelOptimizationConfig.Instance.SetBTest(this.abTestActive);
        // The label names the funnel that is now in use, either A or B.
        this.Button.GetComponentInChildren<Text>().text = !this.abTestActive ? "A Funnel" : "B Funnel";
    }

    #endregion

    #region Unity API

    // Called when the GameObject becomes enabled and active.
    public void OnEnable()
    {
        if (!LevelOptimizationConfig.Exists)
        {
            return;
        }

        this.abTestActive = LevelOptimizationConfig.Instance.IsABTestActive();
        this.Button.GetComponentInChildren<Text>().text = !this.abTestActive ? "A Funnel" : "B Funnel";
    }
        
    #endregion
}
