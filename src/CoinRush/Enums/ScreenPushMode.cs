namespace CoinRush.Enums
{
    /// <summary>
    /// Whether a pushed screen hides the one below it or overlays it.
    /// </summary>
    public enum ScreenPushMode
    {
        DeactivatePrevious,
        KeepPreviousActive
    }
}
