/*
 * Turns a segment's start and end transforms into trigger boxes on the SegmentMarkers layer. It
 * then attaches SegmentStart and SegmentEnd components to them.
 */
using CoinRush.Components;
using CoinRush.Data;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Extensions
{
	public static class SegmentMarkerExtensions
	{
        /// <summary>
        /// AddMarkers, used for adding markers via Box Collider
        /// </summary>
        public static Segment AddMarkers(this Segment segment)
		{
			var startBox = segment.StartPos.gameObject.AddComponent<BoxCollider>();
			// The box is 10 by 100 by 1: thin on z and tall on y.
			startBox.size = new Vector3(10, 100, 1);
			// As a trigger it sends trigger callbacks without physically blocking anything.
			startBox.isTrigger = true;
			startBox.gameObject.SetLayer("SegmentMarkers");
			startBox.gameObject.AddComponent<SegmentStart>();

			var endBox = segment.EndPos.gameObject.AddComponent<BoxCollider>();
			endBox.size = new Vector3(10, 100, 1);
			endBox.isTrigger = true;
			endBox.gameObject.SetLayer("SegmentMarkers");
			endBox.gameObject.AddComponent<SegmentEnd>(); 
			
			return segment;
		}
	}
}
