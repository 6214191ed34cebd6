/*
 * When Initialize is called, adds a random offset to the object's local position, rotation and
 * scale. Each axis is drawn from an Interval running from minus to plus the matching range value.
 * For example, PositionRange.x of 2 moves x by a value between -2 and 2. The offsets add to the
 * current values, so each call shifts them further, and the method returns this for chaining.
 */
using HyperCasual.Core.Data;
using UnityEngine;

namespace CoinRush.Components {
    public class RandomizeTransformData : MonoBehaviour {
        public Vector3 PositionRange;
        public Vector3 RotationRange;
        public Vector3 ScaleRange;

        public RandomizeTransformData Initialize() {
            transform.localPosition += GenerateRandom(PositionRange);
            transform.localEulerAngles += GenerateRandom(RotationRange);
            transform.localScale += GenerateRandom(ScaleRange);

            return this;
        }

        Vector3 GenerateRandom(Vector3 range) {
            return new Vector3(GenerateRandom(range.x), GenerateRandom(range.y), GenerateRandom(range.z));
        }

        float GenerateRandom(float range) {
            return new Interval(-range, range).GetRandom();
        }
    }
}
