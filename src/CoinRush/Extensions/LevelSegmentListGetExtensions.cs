/*
 * Picks a package by walking the cumulative weights in list order.
 */
using System.Collections.Generic;
using CoinRush.Data;
using HyperCasual.Extensions;
using UnityEngine;


namespace CoinRush.Extensions
{
    public static class LevelSegmentListGetExtensions
    {
        public static LevelSegmentListData GetPackage(this List<LevelSegmentListData> list, int roll)
        {
            var sum = 0;
            for (var i = 0; i < list.Count; i++)
            {
                sum += list[i].Weight;
                // Example: with weights 30, 50 and 20, a roll of 45 passes 30 and stops at 80,
                // which returns the second package; rolls above the total fall through to the
                // last.
                if(sum >= roll)
                {
                    return list[i];
                }
            }

            Debug.LogWarningFormat("Given roll [{0}] exceeds list weights; returning last value", roll);
            return list.GetLast();
        }
    }
}
