/*
 * Implements IInitializable with an Initialize that only logs, while Instance and Exists give
 * static access to the manager.
 */
using UnityEngine;

namespace CoinRush.Components.LevelComponents
{
    public class BackButtonManager : MonoBehaviour, IInitializable
    {
        public static BackButtonManager Instance { get; private set; }
        public static bool Exists { get { return Instance != null; } }

        public void Initialize()
        {
            Debug.Log("BackButtonManager::Initializing");
        }
    }
}
