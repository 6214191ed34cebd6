// Stand-in for the engine's physics components: Rigidbody, Collider, BoxCollider, Collision,
// RaycastHit, their enums, and the 2D types (types only, no 2D simulation).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public RigidbodyConstraints constraints { get; set; }
        [NonSerialized] internal Vector3 pendingDv;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float m = mass > 0 ? mass : 1f, dt = Time.fixedDeltaTime;
            pendingDv += mode switch
            {
                ForceMode.Force => force / m * dt,
                ForceMode.Impulse => force / m,
                ForceMode.Acceleration => force * dt,
                _ => force,
            };
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// Always builds the box from the transform, even for a disabled collider or an inactive
        /// object, whereas Unity gives an empty box in those cases.
        /// </summary>
        public Bounds bounds { get { UpdateBox(); return new Bounds((min + max) * 0.5f, max - min); } }

        // Cached per collider: the body (until the hierarchy or the bodies change) and the world box
        // (until a transform on its parent chain or the box itself changes).
        [NonSerialized] Rigidbody body;
        [NonSerialized] long bodyAt = -1, boxAt = -1;
        [NonSerialized] internal Vector3 min, max, startMin, startMax;
        [NonSerialized] internal Rigidbody stepBody;
        internal Rigidbody Body()
        {
            if (bodyAt != Physics.structure || body is not null && body.destroyed)
            {
                body = go.GetComponentInParent<Rigidbody>(true);
                bodyAt = Physics.structure;
            }
            return body;
        }
        internal void UpdateBox()
        {
            bool fresh = boxAt >= 0;
            for (var t = transform; t != null && fresh; t = t.parentT) fresh = t.version <= boxAt;
            if (fresh) return;
            boxAt = Transform.counter;
            var b = WorldBounds();
            min = b.min; max = b.max;
        }
        protected void BoxChanged() => boxAt = -1;
        internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// Nothing here sets m_Center, so the box always sits centred on its transform, unlike
        /// Unity, whose BoxCollider has a settable center offset.
        /// </summary>
        Vector3 m_Center, m_Size = Vector3.one;
        public Vector3 size { get => m_Size; set { m_Size = value; BoxChanged(); } }
        internal override Bounds WorldBounds()
        {
            var t = transform; var h = m_Size * 0.5f; var c = t.TransformPoint(m_Center);
            var ext = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                var axis = Vector3.zero; axis[i] = h[i];
                var w = t.TransformPoint(m_Center + axis) - c;
                ext += new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z));
            }
            return new Bounds(c, ext * 2f);
        }
    }

    // Describes the other object of a contact, as seen by the receiver.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider?.gameObject;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public class Collider2D : Component
    {
    }
    public class Collision2D
    {
        public Collider2D collider { get; set; }
    }
}
