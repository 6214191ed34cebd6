/*
 * Keeps a button hidden until PSDKWrapper reports ready, either at Awake or later through
 * PSDKReadyEvent, then shows it and wires its click to a more-apps request. The button is disabled
 * while a request is pending and is re-enabled when that request's promise resolves.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace HyperCasual.PsdkSupport
{
	/// <summary>
	/// This script activates a unity button to open the MoreApps inside the game.
	/// </summary>
	public class MoreApps : MonoBehaviour {

		void Awake()
		{
			CheckMoreAppsState();
		}

		void CheckMoreAppsState()
		{
			// The button is hidden first so it never shows before the SDK is ready.
			gameObject.SetActive(false);

			if (PSDKWrapper.IsPsdkReady)
			{
				ShowMoreAppsButton();
			}
			else
			{
				PSDKWrapper.PSDKReadyEvent += InitializeHandlePsdkReady;
			}
		}

		void InitializeHandlePsdkReady()
		{
			ShowMoreAppsButton();
		}

		void ShowMoreAppsButton()
		{
			Debug.Log("Showing MoreApps Button");
			gameObject.SetActive(true);
			GetComponent<Button>().onClick.AddListener(RequestMoreApps);
		}


		public void RequestMoreApps()
		{
			Debug.Log("Requesting MoreApps");
			// A click does nothing unless both the SDK and the more-apps view are ready.
			if (!PSDKWrapper.IsPsdkReady) return;
			if (!PSDKWrapper.Instance.IsMoreAppsReady()) return;

			Debug.Log("Sending MoreApps Request");
			gameObject.GetComponent<Button>().interactable = false;


			PSDKWrapper.Instance.RequestMoreApps().Then(value =>
			{
				const bool interact = true;
				gameObject.GetComponent<Button>().interactable = interact;
				return interact;
			});
		}

		void OnDestroy()
		{
			// Removing a handler that was never added does nothing, so this is fine whichever
			// branch ran at Awake.
			PSDKWrapper.PSDKReadyEvent -= InitializeHandlePsdkReady;
		}

	}
}
