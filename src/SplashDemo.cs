/*
 * Logs when the splash configuration loads and, once ready, loads the scene at build index 1.
 */
using UnityEngine;

public class SplashDemo : MonoBehaviour {

	void OnSplashConfigurationLoaded()
	{
		Debug.Log("DemoAll::OnSplashConfigurationLoaded !");
	}



	void OnPsdkReady()
	{
		Debug.Log("OnPsdkReady !");
		Application.LoadLevel (1);
	}
}
