namespace CoinRush.Components
{
    /// <summary>
    /// A component that EntityInitializeExtensions.InitializeAll sets up when its screen loads.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}
