/*
 * Sorting and shuffling helpers for List<T>. GetSortedClone, Shuffle and GetShuffledClone work on
 * a copy made by ToList and leave the caller's list unchanged. GetSorted sorts the list in place
 * and returns it for chaining.
 */
using System.Collections.Generic;
using System.Linq;

namespace HyperCasual.Extensions
{
    public static class ListOrderExtensions
    {
        /// <summary>
        /// Sorts a copy of this list in ascending order and returns it
        /// </summary>
        /// <returns>The sorted clone.</returns>
        public static List<T> GetSortedClone<T>(this List<T> list)
        {
            return list.ToList().GetSorted();
        }
        
        /// <summary>
        /// Sorts this list in ascending order and returns it
        /// </summary>
        /// <returns>The sorted.</returns>
        public static List<T> GetSorted<T>(this List<T> list)
        {
            // Sorting uses the default comparer, so Sort throws InvalidOperationException when T
            // has no default ordering.
            list.Sort();
            return list;
        }

        /// <summary>
        /// Shuffles the list.
        /// </summary>
        /// <returns>The shuffle.</returns>
        /// <param name="list">List.</param>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            // A separate System.Random is created on each call, so Random.InitState does not make
            // these shuffles repeatable.
            var random = new System.Random();
            var clone = list.ToList();
            
            var n = clone.Count;
            
            // Fisher–Yates from the back: each position n swaps with a random index from 0 to n,
            // so every order is equally likely. With 3 items, n = 2 draws from 0 to 2, then n = 1
            // draws from 0 to 1.
            while (n > 1)
            {
                n--;
                var k = random.Next(n + 1);
                var value = clone[k];
                clone[k] = clone[n];
                clone[n] = value;
            }

            return clone;
        }
        
        /// <summary>
        /// Gets the shuffled clone of the list.
        /// </summary>
        /// <returns>The shuffled clone.</returns>
        public static List<T> GetShuffledClone<T>(this List<T> list)
        {
            // The capacity is set to the source count, so adding the popped items needs no
            // regrowth.
            var result = new List<T>(list.Count);
            var clone = list.ToList();
            
            while (clone.Count > 0)
            {
                result.Add(clone.PopRandom());
            }

            return result;
        }
    }
}
