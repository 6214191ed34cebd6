using UnityEngine;

/// <summary>
/// Int access to PlayerPrefs with a default, used by SoundManager.
/// </summary>
public static class TTPlayerPrefs
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
}
