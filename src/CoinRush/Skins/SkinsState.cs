/*
 * Holds the skins data for the scene through a static instance; the coin takes the current skin
 * from it (RunManager.LoadPlayer at game start, SkinsManager on a selection).
 */
using UnityEngine;

namespace CoinRush.Skins
{
    public class SkinsState : MonoBehaviour
    {
        public static SkinsState instance;

        public SkinsData skinsData;

        void Awake()
        {
            instance = this;
        }
    }
}
