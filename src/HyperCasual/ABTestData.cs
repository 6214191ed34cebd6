/*
 * Describes one A/B test as an asset. Its group, state, received configuration and remove-users
 * flag are stored in PlayerPrefs under keys prefixed with test_key. Each setter saves PlayerPrefs
 * immediately, so values survive a restart.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HyperCasual
{
    [CreateAssetMenu(fileName = "ABData",
                     menuName = "[HyperCasual]/ABData",
                     order = 1)]
    public class ABTestData : ScriptableObject
    {
        public string test_key;
        public List<string> validResponses;

        public string Group { 
            get
            {
                // Reads as an empty string when no group has been stored yet.
                return PlayerPrefs.GetString($"{test_key}_group");
            } 
            set
            {
                PlayerPrefs.SetString($"{test_key}_group", value);
                PlayerPrefs.Save();
            }
        }

        public string State { 
            get
            {
                // Empty until a state has been assigned.
                return PlayerPrefs.GetString($"{test_key}_state");
            } 
            set
            {
                PlayerPrefs.SetString($"{test_key}_state", value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Keeps the configuration the test's request answered, saved as JSON in the same way as
        /// Group, under "&lt;test_key&gt;_configuration".
        /// </summary>
        public void HandleReceivedConfiguration(Dictionary<string, object> data)
        {
            PlayerPrefs.SetString($"{test_key}_configuration", new MiniJSON.MiniJSON(data).ToString());
            PlayerPrefs.Save();
        }

        public bool DidSendRemoveUsers { 
            get
            {
                // Stored as 1 or 0; a missing key defaults to 0 and reads as false.
                return PlayerPrefs.GetInt($"{test_key}_remove_users", 0) == 1;
            } 
            set
            {
                PlayerPrefs.SetInt($"{test_key}_remove_users", (value == false ? 0 : 1));
                PlayerPrefs.Save();
            }
        }
    }
}
