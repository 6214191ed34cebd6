/*
 * Emptiness checks and removing reads for List<T>. Each Pop removes the element it returns.
 */
using System.Collections.Generic;

namespace HyperCasual.Extensions
{
    public static class ListPopExtensions
    {
        public static bool IsEmpty<T>(this List<T> list)
        {
            return list.Count == 0;
        }

        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }

        /// <summary>
        /// Reads the element and then removes it; an out-of-range index throws from the indexer
        /// before anything is removed.
        /// </summary>
        public static T Pop<T>(this List<T> list, int index)
        {
            var item = list[index];
            list.RemoveAt(index);
            return item;
        }

        public static T PopFirst<T>(this List<T> list)
        {
            return list.Pop(0);
        }

        public static T PopLast<T>(this List<T> list)
        {
            // On an empty list the index is -1, so this throws.
            return list.Pop(list.Count - 1);
        }

        public static T PopRandom<T>(this List<T> list)
        {
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Count-1; on an empty list the index is 0 and Pop throws.
            return list.Pop(UnityEngine.Random.Range(0, list.Count));
        }
    }
}
