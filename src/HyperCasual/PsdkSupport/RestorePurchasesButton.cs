/*
 * Keeps a purchase-restore button tied to restore results from PSDKWrapper. It subscribes to
 * NotifyOnBillingPurchaseRestored in Awake and unsubscribes in OnDestroy, so the static event
 * holds no destroyed object. Each time it is enabled it reads whether "noads" is purchased and
 * hides its own GameObject when it is. Each restore result repeats that read. A click asks for a
 * restore.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.PsdkSupport
{
    public class RestorePurchasesButton : MonoBehaviour
    {
        private void OnEnable()
        {
            CheckRemoveAds();
        }

        private void Awake()
        {
            PSDKWrapper.NotifyOnBillingPurchaseRestored += PsdkWrapperOnNotifyOnBillingPurchaseRestored;
            GetComponent<Button>().onClick.AddListener(RestorePurchases);
        }

        private void OnDestroy()
        {
            PSDKWrapper.NotifyOnBillingPurchaseRestored -= PsdkWrapperOnNotifyOnBillingPurchaseRestored;
        }

        private void CheckRemoveAds()
        {
            bool isPremium = PSDKWrapper.Instance.IsPurchased("noads");
            TogglePurchaseButton(!isPremium);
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
