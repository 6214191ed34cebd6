using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// A component with one live instance: the first to wake becomes Instance, and Instance is
    /// null again once that one is destroyed.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            if (Instance == null)
            {
                Instance = (T)this;
            }
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
