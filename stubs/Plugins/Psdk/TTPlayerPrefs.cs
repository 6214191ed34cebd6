// Stand-in for the publishing SDK's PlayerPrefs helper: int access with a default, over the
// engine's PlayerPrefs (SoundManager reads its music and vibrate flags through it).
using UnityEngine;

public static class TTPlayerPrefs
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
}
