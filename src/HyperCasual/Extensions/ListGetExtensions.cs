/*
 * Reads the last element or a uniformly random element of a list. On an empty list both throw,
 * because index -1 and index 0 are out of range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class ListGetExtensions
    {
        public static T GetLast<T>(this List<T> list)
        {
            return list[list.Count-1];
        }
        
        public static T GetRandom<T>(this List<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }
    }
}
