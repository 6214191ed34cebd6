/*
 * Logs a line when the configuration-ready and ready callbacks are invoked.
 */
using UnityEngine;

public class PublishingSDKCoreDemo : MonoBehaviour {

	public void OnConfigurationReady() {
		Debug.Log ("PublishingSDKCoreDemo - OnConfigurationReady");
	}

	public void OnPsdkReady() {
		Debug.Log ("PublishingSDKCoreDemo - OnPsdkReady");
	}
}
