/*
 * Stores a world position, a rotation and a local scale, and Reset puts the object back to them.
 * With SaveOnAwake the values are read from the object in Awake, and with UseEditorValues the
 * inspector values are kept.
 */
using UnityEngine;

namespace CoinRush.Components {
	public class TransformReset : MonoBehaviour {
		public Vector3 Position;
		public Vector3 Rotation;
		public Vector3 Scale;

		public CachingType Caching;
		public enum CachingType { SaveOnAwake, UseEditorValues }

		public void Reset() {
			Debug.LogFormat("TransformReset::Resetting::{0}", name);
			transform.position = Position;
			transform.eulerAngles = Rotation;
			transform.localScale = Scale;
		}

		public void Awake() {
			if (Caching != CachingType.SaveOnAwake) return;

			Position = transform.position;
			Rotation = transform.eulerAngles;
			Scale = transform.localScale;
		}
	}
}
