/*
 * Chainable setters for GameObjects and Transforms; each returns its receiver.
 */
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class EntitySetExtensions
    {
        public static GameObject SetActiveState(this GameObject entity, bool value)
        {
            entity.SetActive(value);
            return entity;
        }

        public static GameObject SetActiveSelf(this GameObject entity, bool value)
        {
            return entity.SetActiveState(value);
        }

        public static GameObject SetName(this GameObject entity, string value)
        {
            entity.name = value;
            return entity;
        }

        /// <summary>
        /// The layer is looked up by name, so it must be one of the project's layers.
        /// </summary>
        public static GameObject SetLayer(this GameObject entity, string layerName)
        {
            entity.layer = LayerMask.NameToLayer(layerName);
            return entity;
        }

        public static Transform SetLocalPositionZ(this Transform transform, float z)
        {
            var position = transform.localPosition;
            position.z = z;
            transform.localPosition = position;
            return transform;
        }

        public static Transform SetGlobalPosition(this Transform transform, Vector3 position)
        {
            transform.position = position;
            return transform;
        }
    }
}
