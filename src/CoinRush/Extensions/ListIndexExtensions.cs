using System.Collections.Generic;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Extensions
{
	/// <summary>
	/// ListIndexExtensions, used to list all possible indexes
	/// </summary>
	public static class ListIndexExtensions
    {
        /// <summary>
        /// GetRandomIndex, obtains a random index provided a list
        /// </summary>
        public static int GetRandomIndex<T>(this List<T> list)
        {
            // Returns -1 for an empty or null list; callers must check this before indexing.
            if (list.IsNullOrEmpty())
                return -1;

            // The upper bound of the integer Range is exclusive, so the result is always a valid
            // index.
            return Random.Range(0, list.Count);
        }
    }
}
