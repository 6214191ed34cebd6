/*
 * Drives one skin card: SetData takes a SkinConfig and redraws frame colour, icon transparency,
 * lock icon and lock text. When the card is selected, it also pushes the skin's mesh, material and
 * name onto a shared spinning-coin preview. Clicks reach listeners through CoinClicked, passing
 * the card itself, while selection is set from outside through ToggleSelected, which redraws
 * everything. SetSpinningCoin must supply the preview objects before a selected card refreshes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Data;
using TMPro;

namespace CoinRush.UIComponents
{
    public class SkinView : MonoBehaviour
    {

        public SkinConfig Data;

        public GameObject spinningCoin;
        public GameObject spinningCoinSecondFace;
        public TextMeshProUGUI selectedCoinText;

        private GameObject currentSkinState;

        public Image icon;
        public Image frame;
        public Image lockImage;
        public TextMeshProUGUI lockText;

        public Sprite selectedFrame;
        public Sprite lockSprite;

 

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action<SkinView> CoinClicked = s => { };

        private bool _selected;

        /// <summary>
        /// Clears selection with the new data, so a reused card never shows the previous skin as
        /// selected.
        /// </summary>
        public void SetData(SkinConfig data)
        {
            Data = data;
            _selected = false;
            RefreshView();
        }

        void Start()
        {
            // Cards that already have Data assigned in the scene draw themselves here, while cards
            // filled through SetData were drawn there.
            if (Data != null)
            {
                RefreshView();
            }
        }

        private void OnEnable()
        {
            // Adding on enable and removing on disable keeps repeated enabling from stacking
            // duplicate OnClick calls.
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnDisable()
        {
            GetComponent<Button>().onClick.RemoveListener(OnClick);
        }

        void ActivateState(GameObject skin)
        {
            if (currentSkinState != null)
            {
                currentSkinState.SetActive(false);
            }
            currentSkinState = skin;
            currentSkinState.SetActive(true);
        }

        public void RefreshView()
        {
            SetFrameView();
            SetIconView();
            SetLockedInfo();
            SetSpinningCoinMesh();
        }

        private void SetFrameView()
        {
            Color targetColor;

            // Selection outranks lock state: a selected card is gold, an unlocked one white and a
            // locked one dark grey.
            if (_selected)
            {
                targetColor = new Color(1f, 0.85f, 0.06f, 1);
            }
            else if (Data.Unlocked)
            {
                targetColor = new Color(1f, 1f, 1f, 1);
            }
            else
            {
                targetColor = new Color(0.27f, 0.27f, 0.26f, 1);
            }

            frame.color = targetColor;
        }

        private void SetIconView()
        {
            icon.sprite = Data.icon;
            // Locked icons drop to 0.34 alpha while their RGB tint stays as it was.
            Color color = icon.color;
            color.a = Data.Unlocked ? 1f : .34f;
            icon.color = color;
        }

        private void SetLockedInfo()
        {
            if (!Data.Unlocked)
            {
                lockImage.sprite = lockSprite;
            }
            
            // The lock icon is visible exactly when the skin is locked.
            lockImage.gameObject.SetActive(!Data.Unlocked);

            if (_selected)
            {
                lockText.text = "TAP TO PLAY"; 
            }
            else
            {
                // An unselected unlocked card shows no text, and a locked one shows how to unlock
                // it.
                lockText.text = Data.Unlocked ? string.Empty : Data.condition.description;
            }
        }

        public void ToggleSelected(bool isSelected)
        {
            _selected = isSelected;
            RefreshView();
        }
           
        public void OnClick()
        {
            CoinClicked(this);
        }

        public bool GetSelected()
        {
            return _selected;
        }

        public bool GetSkinState()
        {
            return Data.Unlocked;
        }

        public void SetSpinningCoinMesh()
        {
            // Only the selected card writes to the preview, so refreshing unselected cards leaves
            // it showing the chosen skin.
            if (_selected)
            {
                spinningCoin.GetComponent<MeshFilter>().mesh = Data.mesh;
                spinningCoin.GetComponent<MeshRenderer>().material = Data.material;
                selectedCoinText.text = Data.name;
                Debug.Log(Data.name + "===============");
                if ("2019 NorsaNo Mint" == selectedCoinText.text)
                {
                    selectedCoinText.text = "2019";
                }
                // The second coin face appears only for double-sided skins and is hidden
                // otherwise.
                spinningCoinSecondFace.SetActive(Data.isDoubleSidedSkin);
            }
        }

        /// <summary>
        /// Stores the shared preview objects that SetSpinningCoinMesh writes to whenever this card
        /// is selected.
        /// </summary>
        public void SetSpinningCoin(GameObject _spinningCoin, TextMeshProUGUI _selectedCoinText, GameObject _spinningCoinSecondFace )
        {
            spinningCoin = _spinningCoin;
            selectedCoinText = _selectedCoinText;
            Debug.Log(_selectedCoinText + "*************************");
            spinningCoinSecondFace = _spinningCoinSecondFace;
        }
    }
}
