/*
 * Implements IInitializable with an Initialize that logs and registers the manager, so that
 * Instance and Exists give static access to it from then on.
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
            Instance = this;
        }
    }
}
