/*
 * Starts an A/B test request through AbTestService when a PSDK wrapper exists, and sends the
 * returned configuration for the level funnel test key to LevelOptimizationConfig;
 * ABTestInitialize must be called from elsewhere.
 */
using CoinRush.Components.ABTest;
using HyperCasual;
using HyperCasual.PsdkSupport;
using HyperCasualCore.Logging;
using UnityEngine;

public class ABTestController : MonoBehaviour
{
    public ABTestData abTestData;
    /// <summary>
    /// Only the first instance to run Awake is stored here.
    /// </summary>
    public static ABTestController instance;

    bool waitingForABTest;
    
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Null data or any other test key only clears the waiting flag.
    /// </summary>
    void OnRecieveABTestConfiguration(ABTestData testData, string result)
    {
        waitingForABTest = false;
        if (testData != null)
        {
            switch (testData.test_key)
            {
                case "Update2_LevelFunnelOptimization":
                {
                    LevelOptimizationConfig.Instance.HandleResponse(result);
                }
                break;
            }
        }
    }

    public void ABTestInitialize()
    {
        if (PSDKWrapper.Instance != null)
        {
            Log.Debug("===== AB TEST");
            // Subscribing before Initialize means a response raised inside that call is still
            // handled.
            AbTestService.OnRecievedConfiguration += OnRecieveABTestConfiguration;
            if (abTestData != null)
            {
                Log.Debug("===== AB TEST PRE-INIT");
                waitingForABTest = true;
                AbTestService.Initialize(this, abTestData);
            }
        }
    }

    private void OnDestroy()
    {
        // Removes this handler from the static event once the component is destroyed.
        AbTestService.OnRecievedConfiguration -= OnRecieveABTestConfiguration;
    }
}
