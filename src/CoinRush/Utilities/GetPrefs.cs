/*
 * Reads float and int values from PlayerPrefs, first storing the given default under any missing
 * key so that later reads find it. The log line shows the key and the default, not the value
 * returned.
 */
using UnityEngine;

namespace CoinRush.Utilities
{
    public static class GetPrefs
    {
        public static float Float(string key, float default_value = 0)
        {
            // Only the first default is kept. For example, Int("x", 1) followed by Int("x", 2)
            // returns 1 both times.
            if (!PlayerPrefs.HasKey(key))
            {
                Debug.LogWarningFormat("Missing Key::{0}\nDefault::{1}", key, default_value);
                PlayerPrefs.SetFloat(key, default_value);
            }

            Debug.LogFormat("Getting::{0}::{1}", key, default_value);
            return PlayerPrefs.GetFloat(key);
        }

        public static int Int(string key, int default_value = 0)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                Debug.LogWarningFormat("Missing Key::{0}\nDefault::{1}", key, default_value);
                PlayerPrefs.SetInt(key, default_value);
            }

            Debug.LogFormat("Getting::{0}::{1}", key, default_value);
            return PlayerPrefs.GetInt(key);
        }
    }
}
