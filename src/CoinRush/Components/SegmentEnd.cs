using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// A Unity component representing the end segment of a level.
    /// </summary>
    public class SegmentEnd : MonoBehaviour
    {
        
    }
}
