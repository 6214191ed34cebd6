/*
 * Sets up a legal-links panel. Awake shows either the privacy-settings holder or the
 * privacy-policy holder, as PSDKWrapper decides, and wires three buttons. Two of them open the
 * stored terms or policy URL in the browser, and the third opens the wrapper's privacy settings.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace HyperCasual.PsdkSupport
{
    public class PrivacySettingsManager : MonoBehaviour
    {
        public Button btnTermsOfUse;
        public Button btnPrivacyPolicy;
        public Button btnPrivacySettings;

        public GameObject privacyPolicyHolder;
        public GameObject privacySettingsHolder;
		
        public string termsOfUseURL = string.Empty;
        public string privacyPolicyURL = string.Empty;

        public void OnPrivacySettingsButtonClick()
        {
            PSDKWrapper.ShowPrivacySettings();
        }

        private bool ShouldShowPrivacyPolicyOption
        {
            get
            {
                return PSDKWrapper.ShouldShowPrivacyPolicyOption();
            }
        } 
        
        private void Awake()
        {
            // After Awake, exactly one of the two holders is active.
            if (ShouldShowPrivacyPolicyOption)
            {
                privacySettingsHolder.SetActive(true);
                privacyPolicyHolder.SetActive(false);
            }
            else
            {
                privacySettingsHolder.SetActive(false);
                privacyPolicyHolder.SetActive(true);
            }
			
            // The lambdas read the URL fields at click time, so values changed after Awake are the
            // ones opened.
            btnPrivacyPolicy.onClick.AddListener(()=> OpenBrowser(privacyPolicyURL));
            btnTermsOfUse.onClick.AddListener(()=> OpenBrowser(termsOfUseURL));
            btnPrivacySettings.onClick.AddListener(OnPrivacySettingsButtonClick);
        }

        void OpenBrowser(string url)
        {
            Application.OpenURL(url);
        }
    }
}
