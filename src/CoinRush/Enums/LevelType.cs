namespace CoinRush.Enums
{
    /// <summary>
    /// Whether a run starts a level afresh or continues into the next one.
    /// </summary>
    public enum LevelType
    {
        New,
        Next
    }
}
