using UnityEngine;

/// <summary>
/// A component with one live instance that loads its own setup: Awake registers the instance and
/// then runs Init.
/// </summary>
public abstract class SingletonLoad<T> : MonoBehaviour where T : SingletonLoad<T>
{
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
        }
        Init();
    }

    public abstract void Init();

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
