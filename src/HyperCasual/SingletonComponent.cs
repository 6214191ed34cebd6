using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// An empty MonoBehaviour that adds no fields or behaviour of its own.
    /// </summary>
    public class SingletonComponent : MonoBehaviour
    {
    }
}
