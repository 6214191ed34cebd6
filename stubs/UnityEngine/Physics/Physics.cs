// Stand-in for the engine's 3D physics scene: moves rigidbodies on the fixed step (gravity, drag,
// constraints), holds bodies up on / out of non-trigger boxes with friction, sends trigger and
// collision messages when boxes start/keep/stop overlapping, and answers Raycast against boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const float Touch = 0.01f;
        // The engine's default friction: sliding along a face loses at most this share of the
        // velocity that the face took away.
        const float Friction = 0.6f;
        static readonly Vector3 defaultGravity = new Vector3(0, -9.81f, 0);
        public static Vector3 gravity { get; set; } = defaultGravity;

        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<Collider> live = new List<Collider>(), withBody = new List<Collider>();
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        internal static long structure;

        internal static void Register(Component c)
        {
            if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) { bodies.Add(rb); structure++; }
        }

        internal static void Reset()
        {
            colliders.Clear(); bodies.Clear(); live.Clear(); withBody.Clear(); contacts.Clear();
            gravity = defaultGravity;
        }

        static bool Live(Component c) => !c.destroyed && c.go.activeInHierarchy;
        static bool Live(Collider c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

        public static void Simulate(float step)
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            live.Clear(); withBody.Clear();
            foreach (var c in colliders)
                if (Live(c))
                {
                    live.Add(c);
                    c.UpdateBox();
                    c.startMin = c.min; c.startMax = c.max;
                    if ((c.stepBody = c.Body()) is not null) withBody.Add(c);
                }
            foreach (var rb in bodies.ToArray()) if (Live(rb)) Move(rb, step);
            foreach (var c in live) c.UpdateBox();
            foreach (var c in withBody)
                if (!c.isTrigger && !c.stepBody.isKinematic && !c.destroyed) Resolve(c);
            Track();
        }

        static void Move(Rigidbody rb, float dt)
        {
            var t = rb.transform;
            if (rb.isKinematic) { rb.pendingDv = Vector3.zero; return; }
            var v = rb.velocity + rb.pendingDv;
            rb.pendingDv = Vector3.zero;
            if (rb.useGravity) v += gravity * dt;
            v *= 1f / (1f + rb.drag * dt);
            var k = rb.constraints;
            if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            rb.velocity = v;
            t.position += v * dt;

            var w = rb.angularVelocity * (1f / (1f + rb.angularDrag * dt));
            if ((k & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((k & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
            rb.angularVelocity = w;
            if ((k & RigidbodyConstraints.FreezeRotation) == 0 && w.sqrMagnitude > 0)
                t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
        }

        // Pushes a moving body's box out of every non-trigger box of other objects it overlaps:
        // onto the top of a box it was above, else back out through the side face it came in by,
        // taking away its velocity into that face (what slides on along it loses to friction); a
        // moving body on the other side shares the push and the velocity by mass.
        static void Resolve(Collider c)
        {
            var rb = c.stepBody;
            if (!Live(rb)) return;
            foreach (var o in live)
            {
                if (ReferenceEquals(o, c) || o.isTrigger || ReferenceEquals(o.stepBody, rb)) continue;
                float ox = Math.Min(c.max.x, o.max.x) - Math.Max(c.min.x, o.min.x);
                if (ox <= 0) continue;
                float oy = Math.Min(c.max.y, o.max.y) - Math.Max(c.min.y, o.min.y);
                if (oy <= 0) continue;
                float oz = Math.Min(c.max.z, o.max.z) - Math.Max(c.min.z, o.min.z);
                if (oz <= 0) continue;
                var v = rb.velocity; var shift = Vector3.zero;
                if (c.startMin.y >= o.startMax.y - Touch)
                {
                    shift.y = o.max.y - c.min.y;
                    if (v.y < 0) v = Rub(v, 1);
                    // Resting on a box, a spinning body rolls along it without slipping.
                    var w = rb.angularVelocity;
                    if (w.sqrMagnitude > 0 && (rb.constraints & RigidbodyConstraints.FreezeRotation) == 0)
                    {
                        var roll = Vector3.Cross(w, new Vector3(0, (c.max.y - c.min.y) / 2, 0));
                        v.x = roll.x;
                        v.z = roll.z;
                    }
                }
                else
                {
                    // The side face that the two boxes' moves crossed last is the one the body came in
                    // by; faces touching at the start count as crossed first, the one driven into
                    // harder ahead; where it already overlapped on both sides, the shallower one.
                    int axis = 0; bool fromMinSide = false; float latest = float.NegativeInfinity, most = 0;
                    for (int i = 0; i < 3; i += 2)
                    {
                        float low = o.startMin[i] - c.startMax[i], high = c.startMin[i] - o.startMax[i], gap = Math.Max(low, high);
                        float moved = Math.Abs(c.min[i] - c.startMin[i] - (o.min[i] - o.startMin[i]));
                        float when = gap < -Touch ? gap - 1e6f : gap <= Touch ? 0 : moved > 1e-6f ? gap / moved : float.MaxValue;
                        if (when > latest || when == latest && moved > most) { latest = when; most = moved; axis = i; fromMinSide = low >= high; }
                    }
                    shift[axis] = fromMinSide ? o.min[axis] - c.max[axis] : o.max[axis] - c.min[axis];
                    var ob = o.stepBody;
                    if (ob is not null && !ob.isKinematic && Live(ob))
                    {
                        // Another moving body: the two meet at their common velocity along the axis
                        // (weighted by mass) and each gives way by the other's share of the mass.
                        float mc = rb.mass, mo = ob.mass, u = (mc * v[axis] + mo * ob.velocity[axis]) / (mc + mo);
                        if ((v[axis] - ob.velocity[axis]) * shift[axis] < 0)
                        {
                            v = Rub(v, axis, u);
                            Roll(ob, o, Rub(ob.velocity, axis, u));
                        }
                        Shift(ob, -shift * (mc / (mc + mo)));
                        shift *= mo / (mc + mo);
                    }
                    else if (v[axis] * shift[axis] < 0) v = Rub(v, axis);
                }
                Roll(rb, c, v);
                Shift(rb, shift);
            }
        }

        // Moves a body, and the boxes of the colliders it carries with it.
        static void Shift(Rigidbody rb, Vector3 by)
        {
            rb.transform.position += by;
            foreach (var m in withBody) if (ReferenceEquals(m.stepBody, rb)) m.UpdateBox();
        }

        // Sets the velocity along the axis into a face to that of the face; what slides along the
        // face loses to friction.
        static Vector3 Rub(Vector3 v, int axis, float to = 0)
        {
            float taken = Math.Abs(v[axis] - to);
            v[axis] = 0;
            float speed = v.magnitude;
            if (speed > 0) v *= Math.Max(0, speed - Friction * taken) / speed;
            v[axis] = to;
            return v;
        }

        // Gives a body a velocity; a spinning one's spin follows it, as rolling without slipping does.
        static void Roll(Rigidbody rb, Collider c, Vector3 v)
        {
            var w = rb.angularVelocity;
            if (w.sqrMagnitude > 0 && (rb.constraints & RigidbodyConstraints.FreezeRotation) == 0 && (v - rb.velocity).sqrMagnitude > 0)
            {
                float r = (c.max.y - c.min.y) / 2;
                rb.angularVelocity = new Vector3(v.z / r, w.y, -v.x / r);
            }
            rb.velocity = v;
        }

        static bool Overlap(Collider a, Collider b) =>
            a.min.x <= b.max.x + Touch && b.min.x <= a.max.x + Touch &&
            a.min.y <= b.max.y + Touch && b.min.y <= a.max.y + Touch &&
            a.min.z <= b.max.z + Touch && b.min.z <= a.max.z + Touch;

        static void Track()
        {
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < withBody.Count; i++)
            {
                var a = withBody[i]; var ra = a.stepBody;
                foreach (var b in live)
                {
                    var rb = b.stepBody;
                    if (ReferenceEquals(ra, rb) || rb is not null && withBody.IndexOf(b) < i || !Overlap(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ra.isKinematic && (rb is null || rb.isKinematic)) continue;
                    now[a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a)] = trigger;
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var p in now)
                Notify(p.Key.Item1, p.Key.Item2, p.Value, old.ContainsKey(p.Key) ? (p.Value ? "OnTriggerStay" : "OnCollisionStay") : (p.Value ? "OnTriggerEnter" : "OnCollisionEnter"));
            foreach (var p in old)
                if (!now.ContainsKey(p.Key)) Notify(p.Key.Item1, p.Key.Item2, p.Value, p.Value ? "OnTriggerExit" : "OnCollisionExit");
        }

        static void Notify(Collider a, Collider b, bool trigger, string message)
        {
            Rigidbody ra = a.Body(), rb = b.Body();
            Send(a, ra, trigger ? b : (object)Describe(b, rb, ra), message);
            Send(b, rb, trigger ? a : (object)Describe(a, ra, rb), message);
        }

        static Collision Describe(Collider other, Rigidbody otherBody, Rigidbody self) => new Collision
        {
            collider = other, rigidbody = otherBody,
            relativeVelocity = (self != null ? self.velocity : Vector3.zero) - (otherBody != null ? otherBody.velocity : Vector3.zero),
        };

        static void Send(Collider c, Rigidbody body, object arg, string message)
        {
            if (!c.destroyed) SendTo(c.go, arg, message);
            if (body != null && body.go != c.go) SendTo(body.go, arg, message);
        }

        static void SendTo(GameObject g, object arg, string message)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (var comp in g.components.ToArray())
                if (comp is MonoBehaviour && !comp.destroyed) Messages.Send(comp, message, arg);
        }

        // ---- queries ----
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool any = false;
            foreach (var c in colliders)
            {
                if (!Live(c) || (layerMask & (1 << c.go.layer)) == 0) continue;
                if (RaycastOne(c, ray, maxDistance, out var h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }

        static bool RaycastOne(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            var b = c.bounds;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) return false;
            var p = ray.GetPoint(d);
            var n = Vector3.zero; float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float lo = Math.Abs(p[i] - b.min[i]), hi = Math.Abs(p[i] - b.max[i]);
                if (lo < best) { best = lo; n = Vector3.zero; n[i] = -1; }
                if (hi < best) { best = hi; n = Vector3.zero; n[i] = 1; }
            }
            hit = new RaycastHit { point = p, normal = n, distance = d, collider = c };
            return true;
        }
    }
}
