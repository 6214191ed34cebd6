using UnityEngine;

namespace HyperCasual.Core.Data
{
    /// <summary>
    /// A serializable int pair with a random pick and the same end-by-end operators as Interval,
    /// using integer arithmetic.
    /// </summary>
    [System.Serializable]
    public struct Range
    {
        public int Min;
        public int Max;

        public Range(int min, int max)
        {
            Min = min;
            Max = max;
        }
        
        public int GetRandom()
        {
            // The int form of Random.Range excludes Max, so Range(0, 3) yields 0, 1 or 2. When Min
            // equals Max, it always yields that value.
            return Random.Range(Min, Max);
        }
        
        public static Range operator +(Range lhs, Range rhs)
        {
            return new Range(lhs.Min + rhs.Min, lhs.Max + rhs.Max);
        }
        
        public static Range operator -(Range lhs, Range rhs)
        {
            return new Range(lhs.Min - rhs.Min, lhs.Max - rhs.Max);
        }
        
        /// <summary>
        /// As with Interval, each end is combined only with the matching end, so a sign change can
        /// leave Min above Max.
        /// </summary>
        public static Range operator *(Range lhs, Range rhs)
        {
            return new Range(lhs.Min * rhs.Min, lhs.Max * rhs.Max);
        }
        
        public static Range operator *(Range lhs, int rhs)
        {
            return new Range(lhs.Min * rhs, lhs.Max * rhs);
        }
        
        public static Range operator *(int lhs, Range rhs)
        {
            return new Range(lhs * rhs.Min, lhs * rhs.Max);
        }
        
        /// <summary>
        /// Integer division truncates toward zero and throws DivideByZeroException on a zero
        /// divisor. For example, (7, -7) / (2, 2) gives (3, -3).
        /// </summary>
        public static Range operator /(Range lhs, Range rhs)
        {
            return new Range(lhs.Min / rhs.Min, lhs.Max / rhs.Max);
        }
        
        public static Range operator /(Range lhs, int rhs)
        {
            return new Range(lhs.Min / rhs, lhs.Max / rhs);
        }
    }
}
