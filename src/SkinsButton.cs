/*
 * Passes a skins button click to LevelInterfaceManager, which handles the skin screen.
 */
using UnityEngine;

public class SkinsButton : MonoBehaviour {

	public void SkinsButtonClicked() {
		CoinRush.Components.LevelInterfaceManager.Instance.HandleSkinScreen ();
	}
}
