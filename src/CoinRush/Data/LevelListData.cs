using System.Collections.Generic;
using UnityEngine;
using HyperCasual;
using HyperCasual.Extensions;

namespace CoinRush.Data
{
    /// <summary>
    /// LevelListData, used to list the of possible levels
    /// </summary>
	[CreateAssetMenu(fileName = "LevelList", menuName = "[Coin Rush]/Level List Data")]
	public class LevelListData : ScriptableObject
	{
		//Represents the Current Level
		public int CurrentLevel;
		//Represents the Highest Completed Level
		public int HighestCompleted;
		//Represents the levels for the generator
		public List<LevelGeneratorData> Levels;

        /// <summary>
        /// IncrementLevel, uses the CurrentLevel and Calculates next level to increase
        /// </summary>
        public void IncrementLevel()
		{
			Debug.LogFormat("LevelListData::Incrementing Level::{0} --> {1}", CurrentLevel, CalculateNextLevel());
			CurrentLevel = CalculateNextLevel();
			GamePrefs.SetCurrentLevel(CurrentLevel);
		}

        /// <summary>
        /// UpdateHighestReached, updates the Highest World and Level Reached
        /// </summary>
        public void UpdateHighestReached()
        {
			Debug.LogFormat("LevelListData::Updating Highest Reached::{0} --> {1}", HighestCompleted, CurrentLevel);
			// Never lowers the stored record.
			if (CurrentLevel <= HighestCompleted) return;
			HighestCompleted = CurrentLevel;

			GamePrefs.SetHighestCompletedLevel(HighestCompleted);
			// The stat is reported 1-based.
			StatisticsService.SetStat("highest_completed_level", HighestCompleted + 1);
		}

        /// <summary>
        /// GetCurrentGenerator, gets the current generator for the CurrentLevel
        /// </summary>
        public LevelGeneratorData GetCurrentGenerator() 
        {
			Debug.LogFormat("LevelListData::Getting Current Generator", CurrentLevel);
			return GetGenerator(CurrentLevel);
        }

        /// <summary>
        /// GetGenerator, gets every possible level
        /// </summary>
        public LevelGeneratorData GetGenerator(int level)
		{
			Debug.LogFormat("LevelListData::Getting Generator::Level::{0}", level);
			// Starting at -1 makes ranges cumulative 0-based: ranges 5 and 10 cover levels 0–4 and
			// 5–14.
			var current = -1;
			for (var i = 0; i < Levels.Count; i++)
			{
				var item = Levels[i];
				current += item.LevelRange;
				if (current >= level)
				{
					return item;
				}
			}
			// Levels past the last range reuse the last generator.
			return Levels.GetLast();
		}

        /// <summary>
        /// Initialize, loads the current and Highest Completed levels
        /// </summary>
        public LevelListData Initialize()
		{
			Debug.LogFormat("LevelListData::Initializing::{0}", name);
			CurrentLevel = GamePrefs.GetCurrentLevel();
			HighestCompleted = GamePrefs.GetHighestCompletedLevel();
			return this;
		}

        /// <summary>
        /// CalculateNextLevel, uses the current world and level to determine the next level progression
        /// </summary>
        private int CalculateNextLevel()
		{
			return CurrentLevel + 1;
		}
	}
}
