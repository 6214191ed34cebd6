using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing the start segment of a level.
    /// </summary>
    public class SegmentStart : MonoBehaviour
    {
        
    }
}
