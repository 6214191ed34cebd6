using UnityEngine;

/// <summary>
/// Holds shared tuning values as static fields that can be changed at run time: node spacings, a
/// freeze duration, item scales, goal scores, an iPhone X play layout and celebration messages.
/// </summary>
public class Constants
{
    public static float NODE_DISTANCE = 0.003f;
    public static float NODE_DISTANCE_ANIMATION = 0.01f;
    public static float FREEZE_TIME = 10;

    public static Vector3 DEFAULT_ITEMSCALE = new Vector3(0.7f, 0.7f, 0.7f);
    public static Vector3 NULL_ITEMSCALE = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Goal scores rise by 4 per index, from 8 at index 0 to 36 at index 7.
    /// </summary>
    public static int[] goalScore = new int[] { 8, 12, 16, 20, 24, 28, 32, 36 };

    public static Vector3 IPHONEX_PLAY_POS = new Vector3(0f, -160.6f, 1f);
    public static Vector3 IPHONEX_PLAY_SCL = new Vector3(.85f, .85f, 1f);

    public static string[] celebrationText = { "WELL DONE!", "AMAZING!", "AWESOME!" };
}
