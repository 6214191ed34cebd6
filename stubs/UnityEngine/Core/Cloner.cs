// Stand-in for the engine's serialization-based copying used by Instantiate: copies a hierarchy and
// the serialized field values of its components (public or [SerializeField], not [NonSerialized],
// delegates or readonly; stand-in types copy all their fields), remapping references into the copy.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<Type> coreTypes = new HashSet<Type>
            { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(GameObject) };

        internal static object NewInstance(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static GameObject CreateCopies(GameObject src, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.name, src.tr.GetType()) { tag = src.tag, layer = src.layer };
            copy.SetActiveRaw(src.activeSelf);
            map[src] = copy;
            map[src.tr] = copy.tr;
            copy.tr.lp = src.tr.lp; copy.tr.lr = src.tr.lr; copy.tr.ls = src.tr.ls;
            foreach (var c in src.components)
            {
                if (c == src.tr || c.destroyed) continue;
                var cc = copy.CreateComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabledField;
                map[c] = cc;
            }
            foreach (var child in src.tr.children)
                CreateCopies(child.go, map).tr.SetParentRaw(copy.tr);
            return copy;
        }

        static bool IsStandIn(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return n == "UnityEngine" || n == "Plugins";
        }

        internal static void CopyFields(object src, object dst, Func<object, object> remap) => CopyFields(src, dst, remap, 0);

        static void CopyFields(object src, object dst, Func<object, object> remap, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && !coreTypes.Contains(t); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (TryCopy(f.GetValue(src), f.FieldType, remap, standIn, depth, out var v)) f.SetValue(dst, v);
                }
            }
        }

        static bool Serializable(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && t.Assembly != typeof(object).Assembly;

        static bool TryCopy(object v, Type type, Func<object, object> remap, bool standIn, int depth, out object result)
        {
            result = null;
            if (typeof(Delegate).IsAssignableFrom(type) || depth > 10) return false;
            if (typeof(Object).IsAssignableFrom(type)) { result = remap(v); return true; }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) { result = v; return true; }
            if (v is ICloneRemappable cr) { result = cr.CloneRemapped(remap); return true; }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                // A null array, or a null list below, stays null in the copy, while Unity's
                // serializer gives the copy an empty one.
                if (v == null) return true;
                var et = type.GetElementType(); var a = (Array)v; var n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!TryCopy(a.GetValue(i), et, remap, standIn, depth + 1, out var e)) return false;
                    n.SetValue(e, i);
                }
                result = n; return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (v == null) return true;
                var et = type.GetGenericArguments()[0]; var n = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v)
                {
                    if (!TryCopy(x, et, remap, standIn, depth + 1, out var e)) return false;
                    n.Add(e);
                }
                result = n; return true;
            }
            if (type.IsValueType)
            {
                if (IsStandIn(type) || standIn && type.IsGenericType) { result = v; return true; }
                if (!Serializable(type)) return false;
                result = Activator.CreateInstance(type);
                CopyFields(v, result, remap, depth + 1);
                return true;
            }
            // A null field of a serializable class stays null in the copy, while Unity's
            // serializer fills such a field with a new default instance.
            if (v == null) return Serializable(type) || standIn;
            var rt = v.GetType();
            // The copy takes the value's runtime type, so a derived object keeps its own fields,
            // while Unity's default serializer stores a field by its declared type and drops the
            // derived part.
            if (Serializable(rt) && type.IsAssignableFrom(rt))
            {
                result = NewInstance(rt);
                CopyFields(v, result, remap, depth + 1);
                return true;
            }
            if (!standIn) return false;
            if (v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(rt);
                foreach (DictionaryEntry e in d) n[e.Key] = e.Value is Object o ? remap(o) : e.Value;
                result = n; return true;
            }
            result = v;
            return true;
        }
    }
}
