using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// Typed access to PlayerPrefs with defaults; a bool is kept as the int 1 or 0.
    /// </summary>
    public static class HCPlayerPrefs
    {
        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }
    }
}
