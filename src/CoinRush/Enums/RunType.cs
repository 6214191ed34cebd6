namespace CoinRush.Enums
{
    /// <summary>
    /// The kind of run RunManager drives; only the level mode is supported.
    /// </summary>
    public enum RunType
    {
        Levels,
        Endless
    }
}
