// Stand-in for the engine's ScriptableObject: data assets made with CreateInstance (Awake/OnEnable at creation).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Cloner.NewInstance(type);
            so.Created();
            return so;
        }
        internal void Created()
        {
            Engine.scriptables.Add(this);
            Messages.Send(this, "Awake", null);
            Messages.Send(this, "OnEnable", null);
        }
    }
}
