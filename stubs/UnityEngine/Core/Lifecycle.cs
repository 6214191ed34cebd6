// Stand-in for the engine's object lifecycle: Awake/OnEnable on activation, OnDisable on
// deactivation, OnDisable/OnDestroy on destruction.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.tr.children.ToArray())
                foreach (var d in Tree(c.go)) yield return d;
        }

        // The object just became active in hierarchy: Awake (first time) and OnEnable, parents first.
        internal static void Activate(GameObject root)
        {
            foreach (var g in Tree(root))
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray()) ActivateComponent(c);
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake", null);
            }
            if (b.enabledField && !b.destroyed && b.go.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.live) return;
            b.live = true;
            Messages.Send(b, "OnEnable", null);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Messages.Send(b, "OnDisable", null);
        }

        // The object just became inactive in hierarchy: OnDisable, coroutines stopped.
        internal static void Deactivate(GameObject root)
        {
            foreach (var g in Tree(root))
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b)
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb) Coroutines.StopWhere(x => x.owner == mb);
                    }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject g:
                    var tree = new List<GameObject>(Tree(g));
                    foreach (var x in tree) foreach (var c in x.components.ToArray()) if (c is Behaviour b) Disable(b);
                    foreach (var x in tree) foreach (var c in x.components.ToArray()) DestroyComponent(c, true);
                    foreach (var x in tree) x.destroyed = true;
                    g.tr.SetParentRaw(null);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + t.name + "' instead.");
                    break;
                case Component c:
                    if (c is Behaviour b2) Disable(b2);
                    DestroyComponent(c, false);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable", null);
                    Messages.Send(so, "OnDestroy", null);
                    so.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c, bool withObject)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken) Messages.Send(b, "OnDestroy", null);
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopWhere(x => x.owner == mb);
                Invokes.Cancel(mb, null);
            }
            c.destroyed = true;
            if (!withObject) c.go.components.Remove(c);
        }
    }
}
