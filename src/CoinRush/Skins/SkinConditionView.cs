/*
 * Writes a skin's unlock condition description into a TextMeshPro label and logs that text to the
 * console.
 */
using UnityEngine;
using TMPro;
using CoinRush.Data;

namespace CoinRush.Skins
{
    public class SkinConditionView : MonoBehaviour
    {
        

        public TextMeshProUGUI message;

        private bool lockedState = true;

        public void Show(SkinConfig data)
        {
           message.text = data.condition.description;
            Debug.Log(message.text + "======================()()()()===");
        }
    }
}
