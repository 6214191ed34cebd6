using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing the floor segment of a level.
    /// </summary>
    public class SegmentFloor : MonoBehaviour
    {
        
    }
}
