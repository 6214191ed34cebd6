// Stand-in for the TextMeshPro UI text component: a component on a GameObject that holds the text
// it displays.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
