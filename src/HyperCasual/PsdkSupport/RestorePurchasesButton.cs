/*
 * Keeps a purchase-restore button tied to restore results from PSDKWrapper. It subscribes to
 * NotifyOnBillingPurchaseRestored in Awake and unsubscribes in OnDestroy, so the static event
 * holds no destroyed object. Each time it is enabled it deactivates its own GameObject and reads
 * whether "noads" is purchased. Each restore result repeats that read.
 */
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    public class RestorePurchasesButton : MonoBehaviour
    {
        private void OnEnable()
        {
            TogglePurchaseButton(false);
            CheckRemoveAds();
        }

        private void Awake()
        {
            PSDKWrapper.NotifyOnBillingPurchaseRestored += PsdkWrapperOnNotifyOnBillingPurchaseRestored;
        }

        private void OnDestroy()
        {
            PSDKWrapper.NotifyOnBillingPurchaseRestored -= PsdkWrapperOnNotifyOnBillingPurchaseRestored;
        }

        private void CheckRemoveAds()
        {
            bool isPremium = PSDKWrapper.Instance.IsPurchased("noads");
        }

        private void TogglePurchaseButton(bool val)
        {
            // Acts on this component's own GameObject, so false stops its Update and OnEnable
            // until something reactivates it.
            gameObject.SetActive(val);
        }

        private void RestorePurchases()
        {
            PSDKWrapper.Instance.RequestRestorePurchases(true);
        }

        private void PsdkWrapperOnNotifyOnBillingPurchaseRestored(bool success)
        {
            CheckRemoveAds();
        }
    }
}
