/*
 * Copies the segment prefabs into a new list, shuffled unless the data's Shuffle setting is
 * Linear. The data's own collection is never reordered.
 */
using System.Collections.Generic;
using System.Linq;
using CoinRush.Data;
using CoinRush.Enums;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Utilities.TestUtilities
{
    public static class GenerateTestSegmentList
    {
        public static List<GameObject> Perform(SegmentListData data)
            => data.Shuffle != ShuffleType.Linear
                ? data.Segments.ToList().Shuffle()
                : data.Segments.ToList();
    }
}
