/*
 * Shows Display only when the campaign manager's check passes and the show attempt succeeds, and
 * records that outcome in DisplayActive.
 */
using UnityEngine;
using CoinRush.Utilities;
using CoinRush.Components.GameComponents;
using CoinRush.Enums;

namespace CoinRush.Components.UIComponents
{
	public partial class NativeCampaignElement : MonoBehaviour
	{
		public GameObject Display;
		public bool DisplayActive
		{
			get;
			private set;
		}
		
		public void HideDisplay(){
			DisplayActive = false;
			Display.SetActive(DisplayActive);
		}
		
		public void Activate()
		{
			DisplayActive = false;
			Display.SetActive(RunManager.Get<NativeCampaignManager>().CheckShouldShow());
			// Returning here skips the show attempt and leaves DisplayActive false.
			if(!Display.activeSelf)
				return;
			DisplayActive = AttemptNativeCampaignShow();
			Display.SetActive(DisplayActive);
		}
	}
}
