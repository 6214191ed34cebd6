using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.RateUs
{
    /// <summary>
    /// The levels (0-based, as LevelListData.CurrentLevel) after which the rate-us prompt may show.
    /// </summary>
    public class RateUsData : ScriptableObject
    {
        public List<int> SatisfactionLevels = new List<int>();

        public bool IsSatisfactionPoint(int level)
        {
            return SatisfactionLevels.Contains(level);
        }
    }
}
