namespace CoinRush.Enums
{
    /// <summary>
    /// How a segment list is consumed: as listed, front to back in order, or shuffled.
    /// </summary>
    public enum ShuffleType
    {
        Linear,
        inOrderList,
        shuffled
    }
}
