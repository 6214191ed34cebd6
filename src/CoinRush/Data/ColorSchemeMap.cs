using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using HyperCasual.Extensions;
namespace CoinRush.Data
{
	/// <summary>
	/// ColorSchemeMap, used to store information about the color schemes
	/// </summary>
	[CreateAssetMenu(fileName = "ColorSchemeMap.asset", menuName = "[Coin Rush]/Color Scheme Map")]
    public class ColorSchemeMap : ScriptableObject
    {
		public List<ColorSchemeData> AvailableSchemesTemplate;
		public List<ColorSchemeData> LevelForcedSchemes;
		public List<ColorSchemeData> AdditionalSchemesTemplate;
		/// <summary>
		/// Levels are compared 1-based (level + 1): a 0-based level of 9 unlocks at 10.
		/// </summary>
		public List<int> schemeChangeLevel = new List<int> { 10, 20, 30, 40, 50 };
		private List<int> _index_list;
        private List<int> _additional_color_schemes;
		public List<ColorSchemeData> AvailableSchemes;
		private List<ColorSchemeData> AdditionalSchemes;

		/// <summary>
		/// ShouldAddNewColorScheme, used to see if the color theme should be added
		/// </summary>
		public bool ShouldAddNewColorScheme(int level)
		{
			// Only the first visit to a milestone returns true, because the played flag is saved
			// at the same time.
			if (schemeChangeLevel.Contains(level + 1))
			{
				if (GamePrefs.GetPlayedLevel(level + 1) == 0)
				{
					GamePrefs.SetPlayedLevel(level + 1, 1);
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// LevelWithNewColorAlreadyPlayed, used if the next level has been played
		/// </summary>
		public bool LevelWithNewColorAlreadyPlayed(int level)
		{
			if (schemeChangeLevel.Contains(level + 1))
			{
				// True on a revisit of a milestone that has already unlocked its scheme.
				if (GamePrefs.GetPlayedLevel(level + 1) == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// GetScheme, providing the next level so that the color scheme can be applied
		/// </summary>
		public ColorSchemeData GetScheme(int level)
		{
			// Forced schemes take precedence for the first LevelForcedSchemes.Count levels.
			if (LevelForcedSchemes.Count > level)
			{
				return LevelForcedSchemes[level];
			}
			else
			{
				if (LevelWithNewColorAlreadyPlayed(level))
                {
					// A revisited milestone shows the last available scheme.
					return AvailableSchemes[AvailableSchemes.Count - 1];
				}

				if (ShouldAddNewColorScheme(level))
				{
					return CheckForNewColorScheme(level);
				}

				RefreshIndexList();
				// Indices are drawn from a shuffled queue, so every available scheme appears once
				// before any repeats.
				return AvailableSchemes[_index_list.PopFirst()];
			}
		}

		/// <summary>
		/// RefreshIndexList
		/// </summary>
		void RefreshIndexList()
        {
			_index_list = _index_list ?? new List<int>();
			// The queue is rebuilt only when it is empty.
			if(_index_list.Count > 0)
            {
				return;
            }
			List<int> indexes = GeneratePotentialIndexes();
			while(!indexes.IsEmpty())
            {
				_index_list.Add(indexes.PopRandom());
            }
        }

		/// <summary>
		/// CheckForNewColorScheme, determines the next color scheme
		/// </summary>
		private ColorSchemeData CheckForNewColorScheme(int level)
        {
            int value = UnityEngine.Random.Range(0, AdditionalSchemes.Count);
			ColorSchemeData tempScheme = AdditionalSchemes.Pop(value);
			AvailableSchemes.Add(tempScheme);
            // The saved list records each pick's index in AdditionalSchemes as that list stood at
            // the moment of the pick, not its template index.
            PlayerPrefs.SetString("color_schemes_list", PlayerPrefs.GetString("color_schemes_list") != string.Empty ? PlayerPrefs.GetString("color_schemes_list") + "," + value.ToString() : value.ToString());
			return tempScheme;
        }

        /// <summary>
        /// GeneratePotentialIndexes, generates the Avaliable Color Scheme Indexes
        /// </summary>
        private List<int> GeneratePotentialIndexes()
		{
			List<int> list = new List<int>();
			for(int i = 0; i < AvailableSchemes.Count; i++)
            {
				list.Add(i);
            }
			return list;
		}

		/// <summary>
		/// UpdateLists, Initializes the Avaliable lists and checks for additional color schemes
		/// </summary>
		public void UpdateLists()
        {
				List<ColorSchemeData> copy = AvailableSchemesTemplate.ToList<ColorSchemeData>();
				AvailableSchemes = new List<ColorSchemeData>();
				while (!copy.IsEmpty())
				{
					AvailableSchemes.Add(copy.PopFirst());
				}

				List<ColorSchemeData> copyAdditional = AdditionalSchemesTemplate.ToList<ColorSchemeData>();
				AdditionalSchemes = new List<ColorSchemeData>();
				while (!copyAdditional.IsEmpty())
				{
					AdditionalSchemes.Add(copyAdditional.PopFirst());
				}
				if (PlayerPrefs.GetString("color_schemes_list") != string.Empty)
				{
					string savedIndexes = HyperCasual.HCPlayerPrefs.GetString("color_schemes_list", string.Empty);
					// A malformed saved list makes int.Parse throw.
					int[] savedPicks = Array.ConvertAll(savedIndexes.Split(','), int.Parse);
					foreach (int value in savedPicks)
					{
						// The indices are replayed in the order they were saved, so that each Pop
						// sees the same list state as the original pick.
						AvailableSchemes.Add(AdditionalSchemes.Pop(value));
					}
				}
			}
	}
}
