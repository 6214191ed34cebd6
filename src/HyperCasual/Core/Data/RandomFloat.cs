using UnityEngine;

namespace HyperCasual.Core.Data
{
    /// <summary>
    /// A serializable float drawn uniformly from Base minus Modifier to Base plus Modifier.
    /// </summary>
    [System.Serializable]
    public struct RandomFloat
    {
        public float Base;
        public float Modifier;

        public float GetRandom()
        {
            return Base + Random.Range(-Modifier, Modifier);
        }
    }
}
