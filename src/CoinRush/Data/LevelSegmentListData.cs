/*
 * Pairs a segment list with a weight. CompareTo sorts packages by ascending Weight. GetClone
 * returns a new package with the same weight and a Target taken from Perform.
 */
using UnityEngine;
using System;
using CoinRush.Utilities;

namespace CoinRush.Data
{
	[System.Serializable]
	public class LevelSegmentListData : IComparable
	{
		public int Weight;
		public SegmentListData Target;

		public LevelSegmentListData GetClone()
		{
			var ret = new LevelSegmentListData();
			ret.Weight = Weight;
			
			// editor deletion watch
			ret.Target = Target.Perform();
			return ret;
		}

		public int CompareTo(object other)
		{
			// null sorts before any package, and any other non-package type throws
			// ArgumentException.
			if (other == null) return 1;

			var segment_list = other as LevelSegmentListData;
			if (segment_list != null) return this.Weight.CompareTo(segment_list.Weight);
			else throw new System.ArgumentException("Other object is not a LevelSegmentListData instance");
		}
	}
}
