/*
 * PsdkNativeCampaignVideoPlayer's other half: joins the player to the SDK's native campaign
 * service through PSDKWrapper. It registers on enable (and again on Configure until it is
 * registered); Configure asks the service for the campaign of a location and keeps its id and
 * cached video path, or reports false when there is nothing to show.
 */
using HyperCasual.PsdkSupport;

public partial class PsdkNativeCampaignVideoPlayer
{
	private void OnEnable()
	{
		CheckRegistration();
	}

	private bool Configure(string location)
	{
		if (!RegisterToNativeCampaignSerivce())
			return false;
		var campaign = PSDKWrapper.Instance.nativeCampaign.Show(location);
		if (campaign == null)
			return false;
		VideoId = campaign.Id;
		_cachePath = campaign.VideoPath;
		return true;
	}

	private bool RegisterToNativeCampaignSerivce()
	{
		if (!_registered && PSDKWrapper.IsNativeCampaignSupported)
			_registered = PSDKWrapper.Instance.nativeCampaign.Register(location);
		return _registered;
	}
}
