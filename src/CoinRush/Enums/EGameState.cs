namespace CoinRush.Enums
{
    /// <summary>
    /// GameStateManager's state: waiting for a game, playing, or ended.
    /// </summary>
    public enum EGameState
    {
        State_Idle,
        State_Game,
        State_GameOver
    }
}
