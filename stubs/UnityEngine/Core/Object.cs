// Stand-in for the engine's Object base class: identity, engine-style null (destroyed objects equal
// null), Instantiate (hierarchy copy with serialized-field copying and reference remapping), Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Implemented by UnityEventBase (UnityEngine.Events): returns a copy whose listeners bound to
    // objects inside a copied hierarchy are rebound to the copies (remap returns the copy or the same object).
    internal interface ICloneRemappable { object CloneRemapped(Func<object, object> remap); }

    public class Object
    {
        static int nextId;
        readonly int instanceId = --nextId * 2;
        string objName = "";
        internal bool destroyed;
        internal bool dontDestroyOnLoad;

        public string name
        {
            get => this is Component c && c.go != null ? c.go.name : objName;
            set { if (this is Component c && c.go != null) c.go.name = value; else objName = value ?? ""; }
        }
        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null)
            {
                var copy = (Object)Cloner.NewInstance(original.GetType());
                Cloner.CopyFields(original, copy, o => o);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) so.Created();
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Cloner.CreateCopies(srcGo, map);
            Func<object, object> remap = o => o != null && map.TryGetValue(o, out var c) ? c : o;
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc) Cloner.CopyFields(sc, pair.Value, remap);
            root.name = srcGo.name + "(Clone)";
            var st = srcGo.transform; var rt = root.transform;
            if (parent != null)
            {
                if (position.HasValue) { rt.SetParentRaw(parent); rt.position = position.Value; rt.rotation = rotation.Value; }
                else if (worldStays) { rt.SetParentRaw(parent); rt.position = st.position; rt.rotation = st.rotation; }
                else rt.SetParentRaw(parent);
            }
            else
            {
                rt.localPosition = position ?? st.position;
                rt.localRotation = rotation ?? st.rotation;
            }
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return map[original] as Object;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroys.Add((obj, Time.timeD + Math.Max(0f, t)));
        }
        public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);
        /// <summary>
        /// The flag goes on the object passed, with no check, while Unity applies it to the
        /// GameObject of a component and warns when that object is not at the root of the
        /// hierarchy.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { if (!IsNull(target)) target.dontDestroyOnLoad = true; }

        // ---- Find ----
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return Engine.scriptables.Where(s => !s.destroyed && type.IsInstanceOfType(s)).ToArray();
            var list = new List<Object>();
            foreach (var go in Engine.gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
