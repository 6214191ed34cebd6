using UnityEngine;

namespace HyperCasual.Core.Data
{
    /// <summary>
    /// A serializable float pair with a random pick between Min and Max and operators that work on
    /// each end separately. No operator ever mixes the two ends or reorders them, so a result is
    /// not kept sorted.
    /// </summary>
    [System.Serializable]
    public struct Interval
    {
        public float Min;
        public float Max;
        
        public Interval(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float GetRandom()
        {
            // The float form of Random.Range includes both ends, so when Min equals Max it always
            // returns that value.
            return Random.Range(Min, Max);
        }

        public static Interval operator +(Interval lhs, Interval rhs)
        {
            return new Interval(lhs.Min + rhs.Min, lhs.Max + rhs.Max);
        }
        
        public static Interval operator -(Interval lhs, Interval rhs)
        {
            return new Interval(lhs.Min - rhs.Min, lhs.Max - rhs.Max);
        }
        
        /// <summary>
        /// These operators work end by end and do not perform interval arithmetic. For example,
        /// (-1, 2) * (-3, 1) gives (3, 2), leaving Min above Max.
        /// </summary>
        public static Interval operator *(Interval lhs, Interval rhs)
        {
            return new Interval(lhs.Min * rhs.Min, lhs.Max * rhs.Max);
        }
        
        public static Interval operator *(Interval lhs, float rhs)
        {
            return new Interval(lhs.Min * rhs, lhs.Max * rhs);
        }
        
        public static Interval operator *(float lhs, Interval rhs)
        {
            return new Interval(lhs * rhs.Min, lhs * rhs.Max);
        }
        
        /// <summary>
        /// Float division by a zero end gives infinity or NaN instead of throwing. For example, (1,
        /// 4) / (0, 2) gives (+∞, 2).
        /// </summary>
        public static Interval operator /(Interval lhs, Interval rhs)
        {
            return new Interval(lhs.Min / rhs.Min, lhs.Max / rhs.Max);
        }
        
        public static Interval operator /(Interval lhs, float rhs)
        {
            return new Interval(lhs.Min / rhs, lhs.Max / rhs);
        }
    }
}
