using UnityEngine;
using CoinRush.Data;

namespace CoinRush.Extensions
{
	public static class SegmentColorExtensions
	{
		/// <summary>
		/// UpdateScheme, updates the colors for the Components inside Segment
		/// </summary>
		public static Segment UpdateScheme(this Segment segment, ColorSchemeData scheme)
		{
			// The search includes inactive children and the segment's own transform.
			var children = segment.GetComponentsInChildren<Transform>();
			foreach (var child in children)
			{
				if (child.CompareTag("Floor"))
				{
					// Floor changes only the renderers on the tagged object itself.
					UpdateMaterial(child, scheme.FloorMaterial);
				}

				if (child.CompareTag("Enemy"))
				{
					// Enemy changes every renderer beneath the tagged object.
					UpdateChildMaterials(child, scheme.ObstacleMaterial);
				}
			}

			return segment;
		}

		/// <summary>
		/// UpdateChildMaterials, changes the Segments Enemy Children material color to the provided obstacle material
		/// </summary>
		public static void UpdateChildMaterials(Transform target, Material material)
		{
			var renderers = target.GetComponentsInChildren<Renderer>();
			foreach (var renderer in renderers)
			{
				// Assigning .material makes a per-renderer instance rather than sharing the asset.
				renderer.material = material;
			}
		}

		/// <summary>
		/// UpdateMaterial, changes the Components material color to the provided floor material
		/// </summary>
		public static void UpdateMaterial(Transform target, Material material)
		{
			var renderers = target.GetComponents<Renderer>();
			foreach (var renderer in renderers)
			{
				renderer.material = material;
			}
		}
	}
}
