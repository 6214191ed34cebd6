/*
 * A float interval; Random draws a value in min..max.
 */
public struct FloatRange
{
    public float Min;
    public float Max;

    public FloatRange(float min, float max)
    {
        Min = min;
        Max = max;
    }

    public float Random
    {
        get { return UnityEngine.Random.Range(Min, Max); }
    }
}
