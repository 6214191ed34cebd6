// Stand-in for the engine's Component, Behaviour and MonoBehaviour: owner object access, enabled
// state, coroutines, Invoke timers and print.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructing;
        internal GameObject go;
        public Component() { go = constructing; }
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledField = true, awoken, started, live;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (destroyed || go == null || !go.activeInHierarchy || !awoken) return;
                if (value) Lifecycle.Enable(this); else Lifecycle.Disable(this);
            }
        }
        public bool isActiveAndEnabled => live;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) Coroutines.Stop(routine); }
        public void StopAllCoroutines() => Coroutines.StopWhere(c => c.owner == this);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);
        public void CancelInvoke() => Invokes.Cancel(this, null);
    }
}
