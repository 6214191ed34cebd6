using UnityEngine;

namespace HyperCasual.Core.Data
{
    /// <summary>
    /// A serializable integer equal to Base plus a draw from Range. IsZero is true only when Base,
    /// Min and Max are all zero.
    /// </summary>
    [System.Serializable]
    public struct RandomInt
    {
        public int Base;
        public Range Range;

        public bool IsZero()
        {
            return Base == 0 && Range.Min == 0 && Range.Max == 0;
        }
        
        public int GetRandom()
        {
            // Range excludes its Max, so Base 10 with Range (0, 3) yields 10, 11 or 12.
            return Base + Range.GetRandom();
        }
    }
}
