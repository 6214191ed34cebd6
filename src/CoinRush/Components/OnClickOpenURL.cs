using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// OnClickOpenURL, used for opening a link on click
    /// </summary>
    public class OnClickOpenURL : MonoBehaviour
    {
        public string Address;

        /// <summary>
        /// registers a click handler that opens a browser with the given Address
        /// </summary>
        public void Awake()
        {
            // The component needs a Button on the same GameObject; Address is opened exactly as it
            // was entered.
            GetComponent<Button>().onClick.AddListener(OpenBrowser);
        }

        private void OpenBrowser()
        {
            Application.OpenURL(Address);
        }
    }
}
