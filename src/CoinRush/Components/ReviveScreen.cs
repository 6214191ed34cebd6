/*
 * Runs a six-second countdown after a failed run, offering a revive at once and a retry after two
 * seconds. Update counts t down, fills the dial and shows the retry button. It reports the failure
 * through RunManager once, when time runs out. A click on revive, retry or back freezes the
 * countdown. The static IsActivePopup flag tells other code whether the screen is open.
 */
using HyperCasual.PsdkSupport;
using HyperCasual.RateUs;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CoinRush.Components;

namespace CoinRush.Components
{
    public class ReviveScreen : MonoBehaviour
    {
        public TextMeshProUGUI counter;
        public GameObject reviveButton;
        public GameObject retryButton;
        public Image fill;
        private bool timeout = false;
        public static bool IsActivePopup = false;

        bool reviveClicked = false;
        bool retryClicked = false;

        /// <summary>
        /// Seconds left; 6 is also the divisor for the fill, so changing one needs the other.
        /// </summary>
        private float t = 6;

        protected void OnEnable()
        {
            IsActivePopup = true;
            reviveClicked = false;
            retryClicked = false;

            CheckForReviveOption();
        }

        void CheckForReviveOption()
        {
            // Resets on every enable, so reopening the screen restarts the full countdown.
            t = 6;
            timeout = false;
            counter.gameObject.SetActive(true);
            reviveButton.gameObject.SetActive(true);
            retryButton.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            IsActivePopup = false;
        }

        // Update is called once per frame
        void Update()
        {
            // After any choice the countdown stops, so Timeout cannot follow a revive or retry.
            if (retryClicked || reviveClicked)
            {
                return;
            }

            t -= Time.deltaTime;

            if (t > 0)
            {
                // The cast truncates, so at t = 3.7 the counter shows "3", fill is 3.7 / 6 ≈ 0.62,
                // and retry is visible because 3.7 < 4.
                counter.text = ((int)t).ToString();
                fill.fillAmount = t / 6;
                retryButton.SetActive(t < 4);
            }
            else
            {
                // timeout makes SendRunFailed fire only once, since Update keeps running after t
                // goes negative.
                if (t < 0 && !timeout && !reviveClicked)
                {
                    Timeout();
                    timeout = true;
                }
            }
        }

        private void Timeout()
        {
            //logic for run failed - decline watching
            RunManager.Instance.SendRunFailed();
        }

        public void ClickedRevive()
        {
            Debug.Log("======--------------");
            // Revive is refused once time has run out.
            if (t <= 0)
                return;

            if (reviveClicked)
                return;

            reviveClicked = true;
            CallVideoMethod();

        }

        public void ClickedRetry()
        {
            // Retry counts only inside its visible window, and never after a revive.
            if (t < 4 && !retryClicked && !reviveClicked)
            {
                retryClicked = true;
                Timeout();

            }
        }


        public void BackClicked()
        {
            Debug.Log("==========BackClicked");
            // Unlike retry, back has no time or repeat check, so each press sends a run failure.
            retryClicked = true;
            Timeout();
        }

        public void watchVideoSuccess()
        {
            RunManager.Instance.InitializeReviveRun();

        }

        public void watchVideoFailed()
        {
            Debug.Log("watchVideoFailed++++++++++++++++");
            RunManager.Instance.SendRunFailed();


        }

        public void CallVideoMethod()
        {
            RunManager.Instance.InitializeReviveRun();

        }


    }
}
