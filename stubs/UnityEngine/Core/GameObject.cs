// Stand-in for the engine's GameObject: active state, tag/layer, component list and lookups,
// SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        bool activeSelfField = true;
        string tagField = "Untagged";

        public GameObject(string name) : this(name, typeof(Transform)) { if (activeInHierarchy) Lifecycle.Activate(this); }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            tr = (Transform)CreateComponent(transformType);
            Engine.gameObjects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored in this stub, unlike Unity, which accepts only layers 0 to 31 and logs
        /// an error for others.
        /// </summary>
        public int layer { get; set; }
        public string tag
        {
            get => tagField;
            // Null or empty becomes "Untagged", and any other string is stored as given, unlike
            // Unity, which rejects a tag that is not defined in the project's tag list.
            set => tagField = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }
        public bool CompareTag(string tag) => tagField == tag;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        internal void SetActiveRaw(bool value) => activeSelfField = value;

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Lifecycle.Activate(this); else Lifecycle.Deactivate(this);
        }

        // ---- components ----
        internal Component CreateComponent(Type type)
        {
            var prev = Component.constructing;
            Component.constructing = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.constructing = prev; }
            c.go = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            Physics.Register(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == tr.GetType() || !tr.GetType().IsAssignableFrom(componentType)) return null;
                var old = tr;
                tr = (Transform)CreateComponent(componentType);
                components.Remove(tr); components[components.IndexOf(old)] = tr;
                tr.TakeOver(old);
                old.destroyed = true;
                return tr;
            }
            // Only the first type of each RequireComponent (m_Type0) is added here, while Unity's
            // attribute can name up to three types and the engine adds each missing one.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = CreateComponent(componentType);
            if (activeInHierarchy) Lifecycle.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        // The object itself is always searched, as the engine documents; its children only
        // while active in the hierarchy, unless includeInactive.
        IEnumerable<GameObject> Subtree(bool includeInactive, bool self = true)
        {
            if (!self && !includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in tr.children.ToArray())
                foreach (var g in child.go.Subtree(includeInactive, false)) yield return g;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var g in Subtree(includeInactive)) { var c = g.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Subtree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        IEnumerable<GameObject> Ancestry(bool includeInactive)
        {
            for (var t = tr; t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy) yield return t.go;
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (var g in Ancestry(includeInactive)) { var c = g.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            if (activeInHierarchy)
                foreach (var c in components.ToArray())
                    if (!c.destroyed && c is MonoBehaviour) found |= Messages.Send(c, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
