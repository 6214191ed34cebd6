// Stand-in for the engine's UnityEvent: a list of listeners run in order by Invoke. A copied
// object's events get the same listeners, rebound to the copies of their targets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase : ICloneRemappable
    {
        List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate call) => listeners.Add(call);
        protected void Remove(Delegate call) => listeners.RemoveAll(d => d.Equals(call));
        protected Delegate[] Calls() => listeners.ToArray();

        /// <summary>
        /// Copies every listener, rebinding targets and lambda captures to the copied objects; in
        /// Unity, Instantiate carries over only persistent listeners, not those added with
        /// AddListener.
        /// </summary>
        object ICloneRemappable.CloneRemapped(Func<object, object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(d => Delegate.Combine(d.GetInvocationList().Select(one =>
            {
                var target = Rebind(one.Target, remap);
                return ReferenceEquals(target, one.Target) ? one
                    : Delegate.CreateDelegate(one.GetType(), target, one.Method);
            }).ToArray())).ToList();
            return copy;
        }

        // A lambda's captured objects (its closure's fields) follow the copy as a target does.
        static object Rebind(object target, Func<object, object> remap)
        {
            if (target == null || target is Object) return target == null ? null : remap(target);
            if (!target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) return target;
            var fields = target.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (!fields.Any(f => f.GetValue(target) is Object o && !ReferenceEquals(remap(o), o))) return target;
            var clone = Activator.CreateInstance(target.GetType());
            foreach (var f in fields) f.SetValue(clone, f.GetValue(target) is Object o ? remap(o) : f.GetValue(target));
            return clone;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction call in Calls()) call(); }
    }
}
