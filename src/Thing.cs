/*
 * Tests whether two objects' boxes overlap. Each box is a Bounds transform whose local scale gives
 * the box size, multiplied by the owning object's own local scale.
 */
using UnityEngine;

public class Thing : MonoBehaviour {

	public Transform Bounds;

	public bool IsThingInBounds (Thing thing, Vector3 boundsSize)
	{
		if (Bounds == null) {
			Bounds = new GameObject ("Bounds").transform;
			Bounds.SetParent (transform, false);
		}
		Bounds.transform.localScale = boundsSize;
		// The boxes overlap only if, on every axis, the distance between centres is strictly less
		// than the sum of the half-sizes. For example, with both sizes 1, both scales 1 and
		// centres 1 apart, the test is 1 < 1, which is false, so touching faces don't count.
		if (Mathf.Abs (thing.Bounds.position.x - Bounds.position.x) < thing.Bounds.localScale.x * 0.5f * thing.transform.localScale.x + Bounds.localScale.x * 0.5f * transform.localScale.x) {
			if (Mathf.Abs (thing.Bounds.position.y - Bounds.position.y) < thing.Bounds.localScale.y * 0.5f * thing.transform.localScale.y + Bounds.localScale.y * 0.5f * transform.localScale.y) {
				if (Mathf.Abs (thing.Bounds.position.z - Bounds.position.z) < thing.Bounds.localScale.z * 0.5f * thing.transform.localScale.z + Bounds.localScale.z * 0.5f * transform.localScale.z) {
					return true;
				}
			}
		}
		return false;
	}
}
