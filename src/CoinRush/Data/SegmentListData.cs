/*
 * Asset holding segment prefabs and a Shuffle mode that tells the generator to draw them in order
 * or at random.
 */
using System.Collections.Generic;
using UnityEngine;
using CoinRush.Enums;

namespace CoinRush.Data
{
	[CreateAssetMenu(fileName = "SegmentList", menuName = "[Coin Rush]/Segment List Data")]
    public class SegmentListData : ScriptableObject
    {
		// Ordered, linear manner
		public ShuffleType Shuffle;
		public List<GameObject> Segments;
	}
}
