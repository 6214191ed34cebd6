using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace CoinRush.Components
{
    /// <summary>
    /// Unity Event Script
    /// creates a button event for when the screen is initially touched
    /// </summary>
    public class OnTouchDown : MonoBehaviour, IPointerDownHandler {
        /// <summary>
        /// This fires on the press itself, before any release or click.
        /// </summary>
        public UnityEvent TouchDown;

        public void OnPointerDown(PointerEventData event_data) {
            TouchDown.Invoke();
        }
    } 
}
