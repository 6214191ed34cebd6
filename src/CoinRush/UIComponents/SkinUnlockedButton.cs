/*
 * Shows itself with a given skin's icon, or hides itself, by switching its GameObject on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Data;

namespace CoinRush.UIComponents
{
	public class SkinUnlockedButton : MonoBehaviour
	{
		public Image icon;
		public void Show (SkinConfig skinConfig)
		{
			gameObject.SetActive (true);
			icon.sprite = skinConfig.icon;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}

}
