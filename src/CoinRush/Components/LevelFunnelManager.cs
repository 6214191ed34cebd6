/*
 * Chooses the level generator used for each run. Initialize takes the level list from
 * LevelOptimizationConfig when it exists, otherwise the assigned one, and passes it through
 * InstantiateData, validation and initialization. InitializeForRun must then set CurrentGenerator
 * before GenerateLayoutTemplate can use it. A completed run updates the highest level reached
 * before moving to the next level, while a failed run only logs.
 */
using UnityEngine;
using System.Collections.Generic;
using HyperCasual.Core;
using CoinRush.Components.ABTest;
using CoinRush.Extensions;
using CoinRush.Utilities;

namespace CoinRush.Components {
  public class LevelFunnelManager : MonoBehaviour {
    public Data.LevelListData LevelList;

    public Data.LevelGeneratorData CurrentGenerator { get; private set; }
    public int CurrentLevel => LevelList.CurrentLevel;

    public List<GameObject> GenerateLayoutTemplate() {
      return CurrentGenerator.GenerateSequence();
    }

    public void HandleRunCompleted() {
      Debug.Log($"LevelFunnelManager::Handling Run Completed");
      LevelList.UpdateHighestReached();
      LevelList.IncrementLevel();
    }

    public void HandleRunFailed() {
      Debug.Log($"LevelFunnelManager::Handling Run Failed");
    }

    public void InitializeForRun() {
      Debug.Log($"LevelFunnelManager::Initializing For Run");
      CurrentGenerator = LevelList.GetCurrentGenerator();
    }

    public void Initialize() {
      Debug.Log($"LevelFunnelManager::Initializing");
      LevelList = FindLevelList();
      LevelList = InstantiateData.Perform(LevelList).Validate().Initialize();
    }

    Data.LevelListData FindLevelList() {
      return LevelOptimizationConfig.Exists? 
        LevelOptimizationConfig.Instance.LevelsList : LevelList;
    }
  }
}
