/*
 * Drives a buy button for a single billing item. While billing isn't ready the button is disabled,
 * and the code subscribes to the billing-init event. Once billing is ready, the button hides
 * itself if the item is owned, or otherwise shows the item's localized price. Clicking starts a
 * purchase. A completed purchase leaves the Button non-interactable and a failed one makes it
 * interactable again. The purchase handlers are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace HyperCasual.PsdkSupport
{
    public class NoAdsButton : MonoBehaviour
    {
        /// <summary>
        /// The same id is passed to the ownership check, the price lookup and the purchase call.
        /// </summary>
        public string noAdsId;
        public Text uiText;
        /// <summary>
        /// EnableButton only acts when this is set; without it, neither the Button nor the group
        /// ever changes its interactable state.
        /// </summary>
        public CanvasGroup cg;
        
        private void Awake()
        {
            if (PSDKWrapper.IsBillingReady)
            {
                EnableButton(true);
                RefreshButtonState();
            }
            else
            {
                EnableButton(false);
                PSDKWrapper.OnBillingInit += PsdkWrapperOnOnBillingInit;
			
            }
        }
        
        private void OnEnable()
        {
            if (PSDKWrapper.IsBillingReady)
            {
                EnableButton(true);
                RefreshButtonState();
            }
            else
            {
                EnableButton(false);
                PSDKWrapper.OnBillingInit += PsdkWrapperOnOnBillingInit;
			
            }
        }

        void RefreshButtonState()
        {
            if (Singleton<PSDKWrapper>.Instance.IsPurchased(noAdsId))
            {
                // Deactivating the GameObject hides the button, and the price text is left
                // untouched.
                gameObject.SetActive(false);
            }
            else
            {
                if (uiText != null)
                {
                    uiText.text = Singleton<PSDKWrapper>.Instance.GetLocalizedPriceString(noAdsId);
                }
            }
        }
        
        private void PsdkWrapperOnOnBillingInit(bool success)
        {
            // Unsubscribes first, so a later init event doesn't run this handler again.
            PSDKWrapper.OnBillingInit -= PsdkWrapperOnOnBillingInit;
            if (success)
            {
                EnableButton(true);
                RefreshButtonState();
            }
            else
            {
                EnableButton(false);
            }
        }

        public void EnableButton(bool on)
        {
            if (cg == null)
            {
                return;
            }
            
            GetComponent<Button>().interactable = on;
            cg.interactable = on;
            cg.blocksRaycasts = on;
        }
		
        public void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
            PSDKWrapper.BillingPurchaseCompleted += PsdkWrapperOnBillingPurchaseCompleted;
            PSDKWrapper.BillingPurchaseFailed += PsdkWrapperOnBillingPurchaseFailed;
        }

        void PsdkWrapperOnBillingPurchaseFailed(string id)
        {
            GetComponent<Button>().interactable = true;
        }

        public void OnDestroy()
        {
            PSDKWrapper.BillingPurchaseCompleted -= PsdkWrapperOnBillingPurchaseCompleted;
            PSDKWrapper.BillingPurchaseFailed -= PsdkWrapperOnBillingPurchaseFailed;
        }

        void OnClick()
        {
            Singleton<PSDKWrapper>.Instance.PurchaseItem(noAdsId);
        }

        void PsdkWrapperOnBillingPurchaseCompleted(string id)
        {
            // Runs for any completed purchase, because the id is never compared with noAdsId.
            GetComponent<Button>().interactable = false;
        }
    }
}
