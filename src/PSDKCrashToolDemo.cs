/*
 * When OnPsdkReady is called, starts a coroutine that waits one frame and then ends.
 */
using UnityEngine;
using System.Collections;

public class PSDKCrashToolDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnPsdkReady () {
		StartCoroutine (crashToolCoro ());
	}

	private IEnumerator crashToolCoro ()
	{
		yield return null;
	}
}
