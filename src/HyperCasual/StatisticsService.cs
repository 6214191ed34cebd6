using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// Keeps named player statistics in PlayerPrefs under "stat_" plus the name.
    /// </summary>
    public static class StatisticsService
    {
        public static void SetStat(string name, int value)
        {
            Debug.LogFormat("StatisticsService::{0}::{1}", name, value);
            PlayerPrefs.SetInt("stat_" + name, value);
        }
    }
}
