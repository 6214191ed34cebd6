namespace CoinRush.Enums
{
    /// <summary>
    /// How a run was started: a new level, a retry of the same level, or a revive mid-level.
    /// </summary>
    public enum RunStartType
    {
        New,
        Retry,
        Revive
    }
}
