using UnityEngine;

namespace CoinRush.Components.SegmentComponents
{
    /// <summary>
    /// A Unity component for handling faded obstacles.
    /// </summary>
    public class FadedObstacle : MonoBehaviour
    {

    }
}
