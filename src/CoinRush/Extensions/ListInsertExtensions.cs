/*
 * Inserts at the end or the start of a list and returns the same list, so calls can be chained.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoinRush.Extensions
{
	public static class ListInsertExtensions
	{
		public static List<T> InsertLast<T>(this List<T> list, T target)
		{
			// Inserting at index Count appends.
			list.Insert(list.Count, target);
			return list;
		}

		public static List<T> InsertFirst<T>(this List<T> list, T target)
		{
			list.Insert(0, target);
			return list;
		}
	}
}
