// Stand-in for the engine's message dispatch: finds methods such as Awake/Update/OnTriggerEnter by
// name on the concrete type and its bases, whatever their access (cached per type), and calls them;
// an exception is logged and dispatch goes on.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> cache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] Candidates(Type type, string name) => cache.GetOrAdd((type, name), k =>
        {
            var list = new List<MethodInfo>();
            for (var t = k.Item1; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == k.Item2 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return list.ToArray();
        });

        internal static bool Has(Type type, string name) => Candidates(type, name).Length > 0;

        internal static MethodInfo Find(Type type, string name, object[] args)
        {
            MethodInfo noArgs = null;
            foreach (var m in Candidates(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) noArgs ??= m;
                if (ps.Length != args.Length) continue;
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                    ok = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                if (ok) return m;
            }
            return noArgs;
        }

        // Calls target.name(arg) (or target.name() when arg is null or no one-parameter form exists);
        // true when a method was found. A returned IEnumerator runs as a coroutine of a MonoBehaviour.
        internal static bool Send(object target, string name, object arg)
        {
            var args = arg == null ? Array.Empty<object>() : new[] { arg };
            var m = Find(target.GetType(), name, args);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            return true;
        }
    }
}
