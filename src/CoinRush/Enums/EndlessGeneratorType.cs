namespace CoinRush.Enums
{
    /// <summary>
    /// How SegmentHolder picks its next piece: any prefab at random, or from a shuffled deck.
    /// </summary>
    public enum EndlessGeneratorType
    {
        FromPrefabList,
        FromShuffledList
    }
}
