/*
 * Holds the skins data for the scene through a static instance, and puts the current skin on the
 * coin at start, so a saved choice shows from launch.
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

        void Start()
        {
            Coin.Instance.SetNewModelAndMaterial();
        }
    }
}
