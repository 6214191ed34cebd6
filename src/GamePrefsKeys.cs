/// <summary>
/// Collects the PlayerPrefs key strings in one place so that readers and writers agree on them.
/// </summary>
public static class GamePrefsKeys
{
    /// <summary>
    /// Only the current-level and highest-completed-level keys are listed here. Readonly fixes only
    /// the array reference, so its elements can still be replaced.
    /// </summary>
    public static readonly string[] Types =
        {
        CurrentLevelKey,
        HighestCompletedKey
        };

    public static string[] GetTypes() => Types;

    public const string LevelCameraKey = "level_camera";
    public const string unlock_skin = "unlock_skin";
    public const string selected_skin = "selected_screen";
    public const string CurrentLevelKey = "current_level";
    public const string HighestCompletedKey = "highest_completed_level";
    public const string NativeCampaignShouldShowCountKey = "native_campaign_show_count";
    public const string FirstTimeUserExperienceKey = "ftue";
    public const string IsSoundEnabled = "is_sound_enabled";
    public const string ColorSchemesList = "color_schemes_list";
    public const string PlayedLevel = "played_level";
}
