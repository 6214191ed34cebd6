/*
 * Builds a list of segment prefabs from data.Target.Segments in the order given by
 * selected_indices. A repeated index adds the same prefab again.
 */
using System.Collections.Generic;
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Utilities.TestUtilities
{
    public static class GenerateTestLayout
    {
        public static List<GameObject> Perform(LevelSegmentListData data, List<int> selected_indices)
        {
            var result = new List<GameObject>();
            foreach (var i in selected_indices)
            {
                result.Add(data.Target.Segments[i]);
            }

            return result;
        }
    }
}
