/*
 * Fills the skins screen: one card per skin, made from cardPrefab (which may be kept inactive) on
 * first enable and refreshed on every enable, the current skin's card selected. A click on an
 * unlocked card selects, saves and applies that skin to the coin; a click on a locked card opens
 * the condition screen with it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using CoinRush.Components;
using CoinRush.UIComponents;

namespace CoinRush.Skins
{
    public class SkinsManager : MonoBehaviour
    {
        public SkinView cardPrefab;
        public Transform cardsParent;

        public GameObject spinningCoin;
        public GameObject spinningCoinSecondFace;
        public TextMeshProUGUI selectedCoinText;

        private readonly List<SkinView> cards = new List<SkinView>();

        public SkinsData skinsData
        {
            get { return SkinsState.instance.skinsData; }
        }

        public int GetNumberOfUnlockedSkins()
        {
            return skinsData.skins.FindAll(s => s.Unlocked).Count;
        }

        void OnEnable()
        {
            var current = skinsData.Current;
            for (var i = 0; i < skinsData.Count; i++)
            {
                if (i == cards.Count)
                {
                    var card = Instantiate(cardPrefab, cardsParent);
                    card.CoinClicked += HandleCoinClicked;
                    card.gameObject.SetActive(true);
                    cards.Add(card);
                }

                cards[i].name = skinsData.skins[i].id;
                cards[i].SetData(skinsData.skins[i]);
                cards[i].SetSpinningCoin(spinningCoin, selectedCoinText, spinningCoinSecondFace);
                if (skinsData.skins[i] == current)
                {
                    cards[i].ToggleSelected(true);
                }
            }
        }

        private void HandleCoinClicked(SkinView card)
        {
            if (!card.GetSkinState())
            {
                Debug.LogFormat("SkinsManager::Locked Skin::{0}", card.Data.id);
                LevelInterfaceManager.Instance.HandleSkinConditionScreen();
                LevelInterfaceManager.Instance.SkinConditionScreen
                    .GetComponentInChildren<SkinConditionView>(true).Show(card.Data);
                return;
            }

            Debug.LogFormat("SkinsManager::Selecting Skin::{0}", card.Data.id);
            skinsData.Current = card.Data;
            foreach (var other in cards)
            {
                if (other != card && other.GetSelected())
                {
                    other.ToggleSelected(false);
                }
            }
            card.ToggleSelected(true);
            Coin.Instance.SetNewModelAndMaterial();
        }
    }
}
