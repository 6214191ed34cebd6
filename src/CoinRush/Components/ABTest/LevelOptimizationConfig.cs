/*
 * Holds the level list the game plays: the default list, or the optimized one when the test result
 * is the active group. The first instance becomes a persistent singleton, and every method writes
 * through Instance, so a call on any copy changes the shared values.
 */
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Components.ABTest
{
    public class LevelOptimizationConfig : MonoBehaviour
    {
        public static LevelOptimizationConfig Instance { get; private set; }
        public static bool Exists { get { return Instance != null; } }

        public LevelListData LevelsListDefault;
        public LevelListData LevelsListOptimized;
        public LevelListData LevelsList;

        private bool abTestActive;

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                // Only the first copy starts the shared list at the default, until a result
                // arrives; a later copy leaves the list that result chose.
                Instance.LevelsList = Instance.LevelsListDefault;
            }
        }

        public void HandleResponse(string abTestResult)
        {
            // Only AbTest.active selects the optimized list. Control, inactive or any other string
            // falls back to the default.
            switch(abTestResult)
            {
                case AbTest.active:
                    Instance.LevelsList = Instance.LevelsListOptimized;
                    Instance.abTestActive = true;
                    break;
                default:
                    Instance.LevelsList = Instance.LevelsListDefault;
                    Instance.abTestActive = false;
                    break;
            }
        }

        public bool IsABTestActive()
        {
            return Instance.abTestActive;
        }

        public void SetBTest(bool abTestActive)
        {
            Instance.abTestActive = abTestActive;
            Instance.LevelsList = abTestActive ? Instance.LevelsListOptimized : Instance.LevelsListDefault;
        }

        public class AbTest
        {
            public const string testKey = "Update2_LevelFunnelOptimization";
            public const string control = "Control";
            public const string inactive = "Update2_defaultLevelFunnelA";
            public const string active = "Update2_newLevelFunnelB";
        }
    }
}
