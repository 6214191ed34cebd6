/*
 * NativeCampaignElement's other half: a show attempt plays the campaign video of the active
 * PsdkNativeCampaignVideoPlayer inside Display, which works only when the SDK has a campaign for
 * the player's location.
 */
namespace CoinRush.Components.UIComponents
{
	public partial class NativeCampaignElement
	{
		private bool AttemptNativeCampaignShow()
		{
			var player = Display.GetComponentInChildren<PsdkNativeCampaignVideoPlayer>();
			return player != null && player.Play(false);
		}
	}
}
