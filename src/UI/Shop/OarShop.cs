/*
 * Drives the oar shop as a carousel over OarsHelper.Instance.OarList. CurrentIndex picks the oar
 * shown in the detail area and in the middle slot of botListItems, and its neighbours fill the
 * side slots. Arrow buttons and swipes step the index and redraw. A purchase is checked by
 * MenuNavigator.IsBuyItem and applied by OarsHelper.OnBuyOar, and selecting makes the shown oar
 * current through OarsHelper.UpdateCurrentOar. Each enable recentres on OarsHelper's current oar.
 */
using Helpers;
using Serialized;
using UI.Menu;
using UI.ShopListItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Shop
{
    public class OarShop : AbstractShop
    {
        public Image oarImg;

        public Text oarType;

        public Text oarName;

        [SerializeField]
        private Text _oarGoldPrice;

        [SerializeField]
        private Text _oarSilverPrice;

        public Image oarSpeed;

        [SerializeField]
        private Button _btnBuy;

        /// <summary>
        /// Start wires this button to OnClickSelect, which acts on the oar shown.
        /// </summary>
        [SerializeField]
        private Button _selectBoatBtn;

        [SerializeField]
        private Button _rightArrowBtn;

        [SerializeField]
        private Button _leftArrowBtn;

        [SerializeField]
        private Button _footerRightArrowBtn;

        [SerializeField]
        private Button _footerLeftArrowBtn;

        public GameObject btnSelect;

        public GameObject btnSelected;

        /// <summary>
        /// Oar last drawn, set by UpdateOarItemInShop and OnBuyOar. The buy and select handlers
        /// need it, so the carousel must have been drawn first.
        /// </summary>
        private OarSet _oarSet;

        private void Start()
        {
            SwipeHelper.Instance.OnSwipeLeft += OnClickLeftArrow;
            SwipeHelper.Instance.OnSwipeRight += OnClickRightArrow;
            _btnBuy.onClick.AddListener(OnBuyOar);
            _selectBoatBtn.onClick.AddListener(OnClickSelect);
            _footerRightArrowBtn.onClick.AddListener(OnClickRightArrow);
            _footerLeftArrowBtn.onClick.AddListener(OnClickLeftArrow);
            _rightArrowBtn.onClick.AddListener(OnClickRightArrow);
            _leftArrowBtn.onClick.AddListener(OnClickLeftArrow);
        }

        /// <summary>
        /// Swipes follow this panel's enabled state. Any exception from the first recentring is
        /// swallowed.
        /// </summary>
        protected void OnEnable()
        {
            SwipeHelper.Instance.HasEnableSwipe = true;
            try
            {
                InitCurrentIndex(OarsHelper.Instance.CurrentOar);
            }
            catch
            {
            }
        }

        protected void OnDisable()
        {
            SwipeHelper.Instance.HasEnableSwipe = false;
        }

        public override void OnClickRightArrow()
        {
            // Moves CurrentIndex through FindIndex with the list size, then rebuilds every slot
            // and the detail area.
            FindIndex(1, OarsHelper.Instance.OarList.Count);
            InitBotList();
        }

        public override void OnClickLeftArrow()
        {
            FindIndex(-1, OarsHelper.Instance.OarList.Count);
            InitBotList();
        }

        private void UpdateOarItemInShop(OarSet oarItem)
        {
            _oarSet = oarItem;
            oarImg.sprite = _oarSet.InventorySprite;
            oarName.text = _oarSet.Name;
            oarType.text = _oarSet.Type;
            _oarGoldPrice.text = _oarSet.GoldPrice.ToString();
            _oarSilverPrice.text = _oarSet.SilverPrice.ToString();
            // This shop shows a single stat, Speed, at one tenth per point, so 4 fills 0.4 of the
            // bar.
            oarSpeed.fillAmount = _oarSet.Speed * 0.1f;
            BuyBtnActive(_oarSet.IsBought, _oarSet.IsSelected);
        }

        /// <summary>
        /// Not bought shows only buy. Once bought, exactly one of the select button and the
        /// selected marker is shown, depending on isSelected.
        /// </summary>
        public void BuyBtnActive(bool isBought, bool isSelected)
        {
            if (!isBought)
            {
                _btnBuy.gameObject.SetActive(true);
                btnSelect.SetActive(false);
                btnSelected.SetActive(false);
            }
            else
            {
                _btnBuy.gameObject.SetActive(false);
                btnSelect.SetActive(!isSelected);
                btnSelected.SetActive(isSelected);
            }
        }

        private void OnBuyOar()
        {
            // The purchase proceeds only if IsBuyItem approves both prices; otherwise the shop is
            // left as it was.
            if (!MenuNavigator.Instance.IsBuyItem(_oarSet.GoldPrice, _oarSet.SilverPrice))
            {
                return;
            }

            // The returned set replaces _oarSet, so the buttons reflect the purchase. The closing
            // InitBotList redraws from CurrentIndex, which still points at this oar.
            _oarSet = OarsHelper.Instance.OnBuyOar(_oarSet.Id);
            BuyBtnActive(_oarSet.IsBought, _oarSet.IsSelected);

            AudioHelper.Instance.PlayBuyBtnSound();
            UpdateOarItemInShop(_oarSet);
            InitBotList();
        }

        public override void OnClickSelect()
        {
            // Flags this set, makes it current in OarsHelper by Id, then swaps the select button
            // for the selected marker.
            _oarSet.IsSelected = true;
            OarsHelper.Instance.UpdateCurrentOar(_oarSet.Id);
            BuyBtnActive(_oarSet.IsBought, _oarSet.IsSelected);
        }

        public void InitCurrentIndex(OarSet oarSet)
        {
            // Linear search using !=. If no entry matches, CurrentIndex keeps its previous value
            // before the carousel is redrawn.
            for (var i = 0; i < OarsHelper.Instance.OarList.Count; i++)
            {
                if (OarsHelper.Instance.OarList[i] != oarSet)
                {
                    continue;
                }
                CurrentIndex = i;
                break;
            }

            InitBotList();
        }

        private void InitBotList()
        {
            // Uses the same middle slot and two-pass fill as the other shops. Example with 7 slots
            // (middle 3), 5 oars and CurrentIndex 1: pass -1 puts oar 0 in slot 4 and hides slots
            // 5 and 6; pass +1 puts oars 2, 3 and 4 in slots 2, 1 and 0.
            var middleIndex = System.Convert.ToInt32((botListItems.Count - 1) * 0.5f);
            var multiplier = -1;

            var currentItem = (OarListItem) botListItems[middleIndex];
            currentItem.InitOarItem(OarsHelper.Instance.OarList[CurrentIndex], this);
            UpdateOarItemInShop(OarsHelper.Instance.OarList[CurrentIndex]);

            for (var j = 0; j < 2; j++)
            {
                for (var i = 0; i < middleIndex; i++)
                {
                    if (CurrentIndex + ((i + 1) * multiplier) < 0
                        || CurrentIndex + ((i + 1) * multiplier) >= OarsHelper.Instance.OarList.Count)
                    {
                        botListItems[middleIndex - ((i + 1) * multiplier)].content.SetActive(false);
                    }
                    else
                    {
                        currentItem = (OarListItem) botListItems[middleIndex - ((i + 1) * multiplier)];
                        currentItem.InitOarItem(OarsHelper.Instance.OarList[CurrentIndex + ((i + 1) * multiplier)],
                            this);
                        botListItems[middleIndex - ((i + 1) * multiplier)].content.SetActive(true);
                    }
                }

                multiplier = 1;
            }
        }
    }
}
