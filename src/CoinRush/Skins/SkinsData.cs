/*
 * The list of skins and the current one, whose id is saved under GamePrefsKeys.selected_skin; with
 * nothing saved (or an unknown id) the default skin is current.
 */
using System.Collections.Generic;
using UnityEngine;
using CoinRush.Data;

namespace CoinRush.Skins
{
    [CreateAssetMenu(fileName = "SkinsData", menuName = "[Skins]/Skins Data")]
    public class SkinsData : ScriptableObject
    {
        public List<SkinConfig> skins;

        public int Count
        {
            get { return skins.Count; }
        }

        public SkinConfig Current
        {
            get
            {
                var id = PlayerPrefs.GetString(GamePrefsKeys.selected_skin, string.Empty);
                return skins.Find(s => s.id == id) ?? skins.Find(s => s.isDefault);
            }
            set { PlayerPrefs.SetString(GamePrefsKeys.selected_skin, value.id); }
        }

        public Material GetCurrentMaterial()
        {
            return Current.material;
        }

        public Mesh GetCurrentMesh()
        {
            return Current.mesh;
        }

        public bool GetIsDoubleSided()
        {
            return Current.isDoubleSidedSkin;
        }
    }
}
