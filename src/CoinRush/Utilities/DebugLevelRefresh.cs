/*
 * Rebuilds the level layout for a run through the LevelLayoutManager on the RunManager instance,
 * then destroys one end segment, chosen by whether EndSegment was null before rebuilding.
 */
using CoinRush.Components;
using UnityEngine;

namespace CoinRush.Utilities
{
    public static class DebugLevelRefresh
    {
        public static void Perform()
        {
            Debug.Log("DebugLevelRefresh::Performing");
            var level_manager = RunManager.Instance.GetComponent<LevelLayoutManager>();
            var is_current_top = level_manager.EndSegment == null;
            level_manager.InitializeForRun();

            Object.Destroy(
                is_current_top
                    ? level_manager.EndSegment.gameObject
                    : level_manager.PreviousEndSegment.gameObject);
        }
    }
}
