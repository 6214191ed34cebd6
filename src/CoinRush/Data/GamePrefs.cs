using UnityEngine;
using CoinRush.Utilities;
using HyperCasual;

namespace CoinRush.Data
{
	/// <summary>
	/// GamePrefs, used to store the game preferences
	/// </summary>
	public static class GamePrefs
	{
		public static bool HasPlayedBefore()
		{
			// Any nonzero ftue value counts as played before.
			return GetFirstTimeUserExperience() != 0;
		}

		/// <summary>
		/// GetNativeCampaignShouldShowCount, returns the amount of times a native campaign should be shown
		/// </summary>
		public static int GetNativeCampaignShouldShowCount()
		{
			return GetPrefs.Int("native_campaign_show_count", 0);
		}
		/// <summary>
		/// GetFirstTimeUserExperience, used to ensure Tutorial is only shown once
		/// </summary>
		public static int GetFirstTimeUserExperience()
		{
			return GetPrefs.Int("ftue", 0);
		}

		/// <summary>
		/// GetisSoundEnabled, used to see if the sound is enabled
		/// </summary>
		public static int GetisSoundEnabled()
		{
			// Defaults to 0 when the key is absent.
			return GetPrefs.Int("is_sound_enabled", 0);
		}
		/// <summary>
		/// GetLevelCamera, returns stored Level Camera on prefs
		/// </summary>
		public static int GetLevelCamera()
		{
			return GetPrefs.Int("level_camera", 0);
		}
		/// <summary>
		/// GetCurrentLevel, returns stored Level on prefs
		/// </summary>
		public static int GetCurrentLevel()
		{
			return GetPrefs.Int("current_level", 0);
		}

		public static int GetPlayedLevel(int index)
		{
			// The key is the prefix with the index appended: level 10 gives "played_level10".
			return GetPrefs.Int("played_level" + index.ToString(), 0);
		}
		/// <summary>
		/// GetHighestCompletedLevel, returns the Highest Completed Level on prefs
		/// </summary>
		public static int GetHighestCompletedLevel()
		{
			return GetPrefs.Int("highest_completed_level", 0);
		}

		/// <summary>
		/// SetLevelCamera
		/// </summary>
		public static void SetLevelCamera(int index)
		{
			// The setters write to PlayerPrefs directly without calling Save, so they persist only
			// when Unity flushes the prefs.
			PlayerPrefs.SetInt("level_camera", index);
		}

		public static void SetPlayedLevel(int index, int value)
        {
			PlayerPrefs.SetInt("played_level" + index.ToString(), value);
        }

		/// <summary>
		/// SetCurrentLevel, sets the Current Level in prefs for storage
		/// </summary>
		public static void SetCurrentLevel(int index)
		{
			PlayerPrefs.SetInt("current_level", index);
		}

		/// <summary>
		/// SetIsSoundEnabled, sets whether the sound is enabled in prefs for storage
		/// </summary>
		public static void SetIsSoundEnabled(int value)
		{
			PlayerPrefs.SetInt("is_sound_enabled", value);
		}

		/// <summary>
		/// SetHighestCompletedLevel, sets the Highest Completed Level in prefs for storage
		/// </summary>
		public static void SetHighestCompletedLevel(int index)
		{
			PlayerPrefs.SetInt("highest_completed_level", index);
		}

		/// <summary>
		/// SetNativeCampaignShouldShowCount, sets the native campaign show count in prefs for storage
		/// </summary>
		public static void SetNativeCampaignShouldShowCount(int value)
		{
			PlayerPrefs.SetInt("native_campaign_show_count", value);
		}
		/// <summary>
		/// SetFirstTimeUserExperience, used to set the Tutorial go to true
		/// </summary>
		public static void SetFirstTimeUserExperience(int value)
		{
			PlayerPrefs.SetInt("ftue", value);
		}
	}
}
