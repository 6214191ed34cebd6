/*
 * Logs one line for each banner event or readiness callback it receives. The methods do nothing
 * else.
 */
using UnityEngine;

public class BannersDemo : MonoBehaviour {

	private void onPsdkReady() {
		Debug.Log ("Banners - onPsdkReady");
	}

	private void onBannerConfigurationUpdateEvent() {
		Debug.Log ("Banners - onBannerConfigurationUpdateEvent");
	}

	private void onBannerFailedEvent() {
		Debug.Log ("Banners - onBannerFailedEvent");
	}

	private void onBannerShownEvent() {
		Debug.Log ("Banners - onBannerShownEvent");
	}

}
