/*
 * Shows the number of unlocked skins from SkinsManager in a text field each time the object is
 * enabled. SetupNoSkinsText can be called again to refresh the count.
 */
using UnityEngine;
using TMPro;
using CoinRush.Skins;

namespace CoinRush.UIComponents
{
	public class SkinsCounter : MonoBehaviour
	{
		public TextMeshProUGUI unlockedSkinsText;

		public SkinsManager skinsManager;

		int noAllSkins;
		int unlockedSkins;

		void OnEnable()
		{
			noAllSkins = skinsManager.skinsData.Count;
			SetupNoSkinsText ();
		}
		public void SetupNoSkinsText ()
		{
			unlockedSkinsText.text = skinsManager.GetNumberOfUnlockedSkins().ToString();
		}
	}

}
