/*
 * Counts finished runs and keeps the count in GamePrefs. Initialize loads the stored count and
 * subscribes to RunManager.RunFinished, and each finished run then adds one and saves it at once.
 * Initialize must run only once, because each call adds another handler and a run would then count
 * more than once.
 */
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Components.GameComponents
{
    public class NativeCampaignManager : MonoBehaviour
    {
        public int ShouldShowCount { get; private set; }

        public bool CheckShouldShow()
        {
            return true;
        }

        public void Initialize()
        {
            Debug.Log("NativeCampaignManager::Initializing");

            ShouldShowCount = GamePrefs.GetNativeCampaignShouldShowCount();

            RunManager.Instance.RunFinished += UpdateShouldShowCount;
        }

        private void UpdateShouldShowCount(object sender, System.EventArgs args)
        {
            ShouldShowCount += 1;

            GamePrefs.SetNativeCampaignShouldShowCount(ShouldShowCount);
        }
    }
}
