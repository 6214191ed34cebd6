using UnityEngine;

/// <summary>
/// Names sound clips with string constants so that every caller uses the same spelling.
/// </summary>
public static class Sound
{
    /// <summary>
    /// The three celebration sounds are in the same order as Constants.celebrationText, so one
    /// index picks a matching sound and message.
    /// </summary>
    public static string[] celebrationSounds = { WellDone, Amazing, Awesome };

    public const string Popup = "Popup";
    public const string FreezeCounter = "FreezeCounter";
    public const string MilestoneDone = "MilestoneDone";
    public const string Amazing = "Amazing";
    public const string WellDone = "WellDone";
    public const string Awesome = "Awesome";
    public const string GameOver = "GameOver";
    public const string ButtonTap = "ButtonTap";
    public const string CoinRoll = "CoinRoll";
    public const string Death = "Death";
    public const string LevelFinished = "LevelFinished";
    public const string PowerUpBomb = "PowerUpBomb";
    public const string PowerUpDouble = "PowerUpDouble";
}
