/*
 * Builds one level's sequence of segment prefabs. The count comes from SegmentCount, or from the
 * total of all package segments when that is zero. Each slot rolls a weighted package and takes
 * its next segment in order or a random one. Random picks try to avoid segments from the previous
 * call's sequence, which is stored at the end for the next call.
 */
using System.Collections.Generic;
using HyperCasual.Core.Data;
using HyperCasual.Extensions;
using UnityEngine;
using CoinRush.Extensions;
using CoinRush.Enums;
using CoinRush.Utilities;
using System.Linq;

namespace CoinRush.Data
{
	[System.Serializable]
	public class LevelGeneratorData
	{
		public int LevelRange;
		public RandomInt SegmentCount;
		public List<LevelSegmentListData> Packages;

        public List<GameObject> PreviousSequence { get; private set; }
        public List<GameObject> GenerateSequence()
        {
			Debug.LogFormat("LevelGeneratorData::Generating Sequence");
			var count = !SegmentCount.IsZero() ? SegmentCount.GetRandom() : GenerateSegmentSum();
			var sequence = new List<GameObject>(count);

			// The sorted originals are kept so an emptied clone can be refilled from the package
			// at the same index.
			var sorted = Packages.GetSortedClone();
			var finals = GenerateFinalPackages(sorted);
			while (sequence.Count < count)
			{
				var list = GetSegmentList(finals, sorted);
				var target = list.Shuffle == ShuffleType.inOrderList
						   ? list.Segments.PopFirst()
						   : GetRandomSegment(list);
				sequence.Add(target);
			}

			// ToList makes a separate list, so changes to the returned sequence leave this record
			// unchanged.
			PreviousSequence = sequence.ToList();
			return sequence;
		}

        private int GenerateSegmentSum()
        {
			int ret = 0;
			foreach(var segment in Packages)
            {
				ret += segment.Target.Segments.Count;
            }
			return ret;
        }

        private GameObject GetRandomSegment(SegmentListData segment_list, int step = 0)
        {
			// step counts retries, so the recursion stops after as many tries as the list has
			// segments; with no previous sequence any random segment is taken.
			if(step >= segment_list.Segments.Count || PreviousSequence.IsNullOrEmpty())
				return segment_list.Segments.PopRandom();

			var target = segment_list.Segments.GetRandomIndex();
			var option = segment_list.Segments[target];
			// Example: with three segments that all appeared last time, the calls reach step 3 and
			// then fall back to PopRandom.
			return !PreviousSequence.Contains(option) ? segment_list.Segments.Pop(target)
												      : GetRandomSegment(segment_list, step + 1);
		}

		private SegmentListData GetSegmentList(List<LevelSegmentListData> final_packages, List<LevelSegmentListData> sorted_packages)
		{
			// The roll lies between 0 and 100 and is matched against the running sum of package
			// weights.
			var roll = Random.Range(0, 1f) * 100;

			var package = final_packages.GetPackage((int)roll);
			if (!package.Target.Segments.IsEmpty())
			{
				return package.Target;
			}

			// finals is built in the same order as sorted, so this index finds the original of an
			// exhausted package.
			var index = final_packages.IndexOf(package);
			var orig = sorted_packages[index];
			package.Target = orig.Target.Perform();
			return package.Target;
		}

		private static List<LevelSegmentListData> GenerateFinalPackages(List<LevelSegmentListData> sorted_packages)
		{
			var ret = new List<LevelSegmentListData>(sorted_packages.Count);
			for (var i = 0; i < sorted_packages.Count; i++)
			{
				ret.Add(sorted_packages[i].GetClone());
			}
			return ret;
		}
	}
}
