namespace CoinRush.Enums
{
    /// <summary>
    /// State of an ad shown during a run.
    /// </summary>
    public enum AdState
    {
        None,
        Showing,
        Closed
    }
}
