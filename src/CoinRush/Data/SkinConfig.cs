/*
 * Describes one coin skin asset and decides whether it is unlocked from a saved per-skin flag, its
 * default status, a global unlock flag or its condition.
 */
using UnityEngine;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "Skin", menuName = "[Skins]/Skin")]
    public class SkinConfig : ScriptableObject
    {
        public string id; //unique id we will use to keep track when saving / loading the skins state
        public string name;
        public bool isDefault;
        public ConditionData condition;

        public Sprite icon;
        public string modelResourcePath;
        public Mesh mesh;
        public Material material;
        public bool isDoubleSidedSkin;

        public bool Unlocked
        {
            get
            {
                // The checks run in order and the first true one wins: saved flag, default, global
                // unlock flag, then the condition.
                if (PlayerPrefs.GetInt("skin_" + id, 0) == 1)
                    return true;
                else if (isDefault)
                {
                    return true;
                }
                else if (PlayerPrefs.HasKey("unlockedAllSkins") && PlayerPrefs.GetInt("unlockedAllSkins") == 1)
                    return true;
                else
                    return condition.DidComplete;
            }
            // Writes only the per-skin flag, so storing false still leaves a default or globally
            // unlocked skin reading as unlocked.
            set
            {
                PlayerPrefs.SetInt("skin_" + id, value ? 1 : 0);
            }
        }
    }
}
