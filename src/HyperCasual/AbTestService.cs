/*
 * Works out which test group the player is in and reports it to listeners through
 * OnRecievedConfiguration, keeping the outcome in the shared static testData. Initialize must run
 * first with non-null data. It reads the saved State and then does one of three things: for
 * Pending it starts a request coroutine, for Included it reloads the cached group, and for
 * Excluded it reports an empty group and queues a removal event. The coroutines need a
 * MonoBehaviour owner because the class is static. Entering Excluded also tries to send a
 * removeUsers event, which the DidSendRemoveUsers flag limits to once per data object.
 */
using CoinRush.Data;
using HyperCasual.PsdkSupport;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual
{
	public static class AbTestService
	{
		public const string ControlGroup = "control";
		public const string decisionPoint = "needGLD";

		public static PSDKWrapper PSDK { get { return Singleton<PSDKWrapper>.Instance; } }

		//pass back object with data and group
		public static event System.Action<ABTestData, string> OnRecievedConfiguration = delegate { };

		/// <summary>
		/// Stays null until Initialize gets non-null data, and most methods below read it without
		/// checking.
		/// </summary>
		public static ABTestData testData = null;

		public static void Initialize(MonoBehaviour owner, ABTestData data)
		{
			Debug.Log("===AB Test Service::Initializing");
			if (data == null)
			{
				Debug.LogError("===AB Test Service::Error, AB test data is NULL!");
				// Listeners still get a callback so they can go on, with testData as it stands,
				// which is null unless an earlier call set it.
				OnRecievedConfiguration.Invoke(testData, string.Empty);
				return;
			}

			testData = data;

			// A blank state counts as a first run and becomes Pending, so the switch below starts
			// the request.
			if (string.IsNullOrEmpty(testData.State))
				SetState("Pending");

			switch (testData.State)
			{
				case "Pending":
					Debug.LogFormat("===AB Test Service:: State is Pending, starting request from PSDK");
					owner.StartCoroutine(RequestResponse());
					break;

				case "Included":
					string group = LoadSavedGroup(testData);

					Debug.LogFormat("===AB Test Service::State is Included, Loading cached configuration::{0}", group);
					OnRecievedConfiguration.Invoke(testData, group);
					break;

				// Listeners get an empty group at once, while the removal event waits in a
				// coroutine until the PSDK is ready.
				case "Excluded":
					Debug.LogFormat("===AB Test Service:: State is Excluded");
					OnRecievedConfiguration.Invoke(testData, string.Empty);

					owner.StartCoroutine(SendRemoveUsersCoro());
					break;
			}
		}

		static IEnumerator RequestResponse()
		{
			Dictionary<string, object> data = null;

			// The decision is sent once the PSDK is ready; a player who should be excluded gets no
			// request and reports no group.
			yield return new WaitUntil(() => PSDKWrapper.IsPsdkReady);
			LogDNA.Send(decisionPoint, GenerateDecisionEventData());
			if (ShouldBeExcluded())
			{
				SetState("Excluded");
				OnRecievedConfiguration.Invoke(testData, string.Empty);
				yield break;
			}

			// The success callback fills data, and the WaitUntil below checks it every frame
			// before going on. A failed request counts as an empty answer, which gives the
			// control group.
			_ = PSDK.RequestPersistentConfiguration(testData.test_key, c => { data = c; }, error => { data = new Dictionary<string, object>(); });

			yield return new WaitUntil(() => data != null);

			Debug.LogFormat("===AB Test Service::Recieved Configuration::{0}", new MiniJSON.MiniJSON(data));

			testData.HandleReceivedConfiguration(data);

			testData.Group = GetGroupNameFromIncomingData(data);
			SetState("Included");
			OnRecievedConfiguration.Invoke(testData, LoadSavedGroup(testData));

			yield break;
		}

		/// <summary>
		/// The control group maps to an empty string, the same value listeners get when no group
		/// applies. A saved group missing from validResponses no longer fits the test, so the
		/// player is moved to Excluded. For example, Group "control" returns empty, and a listed
		/// group is returned unchanged.
		/// </summary>
		static string LoadSavedGroup(ABTestData testData)
		{
			string group = testData.Group;

			if (group == ControlGroup)
				return string.Empty;

			if (testData.validResponses.Contains(group))
				return group;

			Debug.LogWarningFormat("===AB Test Service::saved group [{0}] has no meaning in test:[{1}]", group, testData.test_key);

			SetState("Excluded");

			return string.Empty;
		}

		static void LogTestData(string test_name, Dictionary<string, object> data)
		{
			Debug.LogFormat("===AB Test Service::TEST DATA RECEIVED::{0} ({1})\n", test_name, data.Count);
			foreach (KeyValuePair<string, object> kvPair in data)
				Debug.LogFormat("\t{0}::{1}\n", kvPair.Key, kvPair.Value);
		}

		/// <summary>
		/// Reads response_data["parameters"]["gldVersion"]. A null or empty dictionary, a missing
		/// key at either level, or an empty value all yield ControlGroup. For example,
		/// {parameters:{gldVersion:""}} gives "control".
		/// </summary>
		static string GetGroupNameFromIncomingData(Dictionary<string, object> response_data)
		{
			Debug.Log("===AB Test Service::Generating Group Name");
			if (response_data == null || response_data.Count == 0)
			{
				Debug.Log("===AB Test Service::Empty Response Data");
				return ControlGroup;
			}

			//check for parameters
			if (!response_data.ContainsKey("parameters"))
			{
				Debug.Log("===AB Test Service::Missing Parameters Key");
				return ControlGroup;
			}

			//check for necessary variables
			Dictionary<string, object> parameters = (Dictionary<string, object>)response_data["parameters"];
			if (!parameters.ContainsKey("gldVersion"))
			{
				Debug.Log("===AB Test Service::Missing gldVersion Key");
				return ControlGroup;
			}

			string group = (string)parameters["gldVersion"];
			group = !string.IsNullOrEmpty(group) ? group : ControlGroup;

			Debug.LogFormat("===AB Test Service::Response Group Name::{0}", group);

			return group;
		}

		static void SetState(string state)
		{
			Debug.LogFormat("===AB Test Service::Setting State::{0}", state);

			testData.State = state;

			if (state == "Excluded")
				SendRemoveUsersEvent();
		}

		static Dictionary<string, object> GenerateDecisionEventData()
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["testName"] = testData.test_key;
			data["ttexclude"] = GamePrefs.HasPlayedBefore();

			bool exclude = ShouldBeExcluded();
			if (exclude)
				data["excludeUser"] = true;

			Debug.LogFormat("AB Test Service::Should Remove::{0}", exclude);

			return data;
		}

		/// <summary>
		/// A player counts as excluded when already Excluded, or when still Pending with no
		/// internet connection.
		/// </summary>
		static bool ShouldBeExcluded()
		{
			if (testData.State == "Excluded")
				return true;

			if (testData.State == "Pending" && !PSDK.HasInternetConnection())
				return true;

			return false;
		}

		public static IEnumerator SendRemoveUsersCoro()
		{
			Debug.Log("===AB Test Service::Sending remove users::Waiting for PSDK");
			yield return new WaitUntil(() => PSDKWrapper.IsPsdkReady);

			SendRemoveUsersEvent();
		}

		/// <summary>
		/// All four checks must pass: data present, state Excluded, event not sent before, and
		/// network reachable. When there is no network, DidSendRemoveUsers stays false, so a later
		/// call can send the event.
		/// </summary>
		public static bool ShouldSendRemoveUsersEvent()
		{
			if (testData == null)
			{
				Debug.LogError("===AB Test Service::ShouldSendRemoveUsers::No, test is null");
				return false;
			}

			if (testData.State != "Excluded")
			{
				Debug.Log("===AB Test Service::ShouldSendRemoveUsers::No, state is not excluded");
				return false;
			}

			if (testData.DidSendRemoveUsers)
			{
				Debug.Log("===AB Test Service::ShouldSendRemoveUsers::No, event already sent");
				return false;
			}

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("===AB Test Service::ShouldSendRemoveUsers::No, no internet connection");
				return false;
			}

			return true;
		}

		static void SendRemoveUsersEvent()
		{
			if (!ShouldSendRemoveUsersEvent())
				return;

			Debug.Log("===AB Test Service::Sending remove users");

			// The flag is set before sending, so any repeat call stops in
			// ShouldSendRemoveUsersEvent.
			testData.DidSendRemoveUsers = true;

			Dictionary<string, object> data = new Dictionary<string, object>();
			data["excludeUser"] = true;
			PsdkSupport.LogDNA.Send("removeUsers", data);
		}

	}
}
