/*
 * Drives the boat shop panel as a carousel over BoatsHelper.Instance.BoatList. CurrentIndex,
 * inherited from AbstractShop, picks the boat shown in the detail area and in the middle slot of
 * botListItems, and its neighbours fill the side slots. Arrow buttons, footer arrows and swipes
 * step CurrentIndex and redraw. A purchase is checked by MenuNavigator.IsBuyItem and applied by
 * BoatsHelper.OnBuyBoat, and selecting makes the shown boat the current one. On enable, and
 * whenever MenuNavigator activates the ShopBoats panel, the carousel recentres on BoatsHelper's
 * current boat.
 */
using System;
using Helpers;
using Serialized;
using UI.Menu;
using UI.ShopListItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Shop
{
    /// <summary>
    /// Descriptions:
    ///     * Boat Shop
    /// </summary>
    public class BoatShop : AbstractShop
    {

        public Image boatImg;

        public Text boatName;

        [SerializeField]
        private Text _boatGoldPrice;

        [SerializeField]
        private Text _boatSilverPrice;

        [SerializeField]
        private Button _buyBoatBtn;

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

        public Image boatSpeed;

        public Image boatManuev;

        public Image boatResilence;

        public GameObject btnSelect;

        public GameObject btnSelected;

        /// <summary>
        /// Boat last drawn in the detail area. Only UpdateBoatItemInShop and OnBuyBoat set it, and
        /// the buy and select handlers act on it, so those handlers need a redraw to have run
        /// first.
        /// </summary>
        private BoatSet _boardSet;

        /// <summary>
        /// Header and footer arrows share the same step handlers. A left swipe steps left and a
        /// right swipe steps right.
        /// </summary>
        private void Start()
        {
            _buyBoatBtn.onClick.AddListener(OnBuyBoat);
            _selectBoatBtn.onClick.AddListener(OnClickSelect);
            _footerRightArrowBtn.onClick.AddListener(OnClickRightArrow);
            _footerLeftArrowBtn.onClick.AddListener(OnClickLeftArrow);
            _rightArrowBtn.onClick.AddListener(OnClickRightArrow);
            _leftArrowBtn.onClick.AddListener(OnClickLeftArrow);

            SwipeHelper.Instance.OnSwipeLeft += OnClickLeftArrow;
            SwipeHelper.Instance.OnSwipeRight += OnClickRightArrow;
        }

        protected void OnEnable()
        {
            // Swipes are turned on only while this panel is enabled. Any exception from the first
            // recentring is swallowed, so enabling still subscribes to panel changes below.
            SwipeHelper.Instance.HasEnableSwipe = true;
            try
            {
                InitCurrentIndex(BoatsHelper.Instance.CurrentBoat);
            }
            catch (Exception)
            {
                // ignored
            }

            // Added on each enable and removed on disable, so one handler rebuilds the carousel.
            MenuNavigator.Instance.OnSetActivePanel += OnSetActivePanel;
        }

        protected void OnDisable()
        {
            SwipeHelper.Instance.HasEnableSwipe = false;
            MenuNavigator.Instance.OnSetActivePanel -= OnSetActivePanel;
        }

        /// <summary>
        /// Recentres on the current boat only when the boat shop becomes the active panel; every
        /// other menu state is ignored.
        /// </summary>
        private void OnSetActivePanel(Enums.MenuState state)
        {
            if (state == Enums.MenuState.ShopBoats)
            {
                InitCurrentIndex(BoatsHelper.Instance.CurrentBoat);
            }
        }

        public override void OnClickRightArrow()
        {
            // FindIndex is given the step and the list size to move CurrentIndex. The whole
            // carousel and the detail area are then redrawn from the new index.
            FindIndex(1, BoatsHelper.Instance.BoatList.Count);
            InitBotList();
        }

        public override void OnClickLeftArrow()
        {
            FindIndex(-1, BoatsHelper.Instance.BoatList.Count);
            InitBotList();
        }


        private void UpdateBoatItemInShop(BoatSet boatItem)
        {
            _boardSet = boatItem;
            boatImg.sprite = _boardSet.InventorySprite;
            boatName.text = _boardSet.Name;
            _boatGoldPrice.text = _boardSet.GoldPrice.ToString();
            _boatSilverPrice.text = _boardSet.SilverPrice.ToString();
            // Each stat becomes a bar fill at one tenth per point: a Speed of 7 gives a fill of
            // 0.7, and 10 fills the bar.
            boatSpeed.fillAmount = _boardSet.Speed * 0.1f;
            boatManuev.fillAmount = _boardSet.Maneuver * 0.1f;
            boatResilence.fillAmount = _boardSet.Resilience * 0.1f;
            BuyBtnActive(_boardSet.IsBought, _boardSet.IsSelected);
        }

        /// <summary>
        /// There are three button states. Not bought shows only buy; bought but not selected shows
        /// only select; bought and selected shows only the selected marker.
        /// </summary>
        public void BuyBtnActive(bool isBought, bool isSelected)
        {
            if (!isBought)
            {
                _buyBoatBtn.gameObject.SetActive(true);
                btnSelect.SetActive(false);
                btnSelected.SetActive(false);
            }
            else
            {
                _buyBoatBtn.gameObject.SetActive(false);
                btnSelect.SetActive(!isSelected);
                btnSelected.SetActive(isSelected);
            }
        }

        private void OnBuyBoat()
        {
            // IsBuyItem decides from both prices whether the purchase goes ahead. When it returns
            // false, nothing in the shop changes.
            if (!MenuNavigator.Instance.IsBuyItem(_boardSet.GoldPrice, _boardSet.SilverPrice))
            {
                return;
            }

            // The set returned by BoatsHelper replaces the shown one, so its IsBought flag
            // reflects the purchase. The closing InitBotList redraws the slots and details from
            // CurrentIndex, which still points at this boat.
            _boardSet = BoatsHelper.Instance.OnBuyBoat(_boardSet.Id);
            BuyBtnActive(_boardSet.IsBought, _boardSet.IsSelected);

            AudioHelper.Instance.PlayBuyBtnSound();
            UpdateBoatItemInShop(_boardSet);
            InitBotList();
        }

        public override void OnClickSelect()
        {
            // Sets the flag on the shown set and tells BoatsHelper by Id to make it current. The
            // button refresh then shows the selected marker in place of select.
            _boardSet.IsSelected = true;
            BoatsHelper.Instance.UpdateCurrentBoat(_boardSet.Id);
            BuyBtnActive(_boardSet.IsBought, _boardSet.IsSelected);
        }

        public void InitCurrentIndex(BoatSet boatSet)
        {
            // Linear search using != against each list entry. If no entry matches, CurrentIndex
            // keeps its previous value and the carousel is redrawn from that.
            for (var i = 0; i < BoatsHelper.Instance.BoatList.Count; i++)
            {
                if (BoatsHelper.Instance.BoatList[i] != boatSet)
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
            // The middle slot is half the last slot index, rounded by Convert.ToInt32. Five slots
            // give 2, and four slots give 1.5, which rounds to 2.
            var middleIndex = Convert.ToInt32((botListItems.Count - 1) * 0.5f);
            var multiplier = -1;

            var boatItem = BoatsHelper.Instance.BoatList[CurrentIndex];
            var currentItem = (BoatListItem)botListItems[middleIndex];
            currentItem.InitBoatItem(boatItem, this);
            UpdateBoatItemInShop(boatItem);

            // Two passes fill the side slots. With multiplier -1, earlier boats go into
            // higher-numbered slots; with +1, later boats go into lower-numbered slots. Example
            // with 5 slots, 4 boats and CurrentIndex 0: pass one wants indices -1 and -2, so slots
            // 3 and 4 are hidden; pass two puts boats 1 and 2 into slots 1 and 0.
            for (var j = 0; j < 2; j++)
            {
                for (var i = 0; i < middleIndex; i++)
                {
                    if (CurrentIndex + ((i + 1) * multiplier) < 0
                        || CurrentIndex + ((i + 1) * multiplier) >= BoatsHelper.Instance.BoatList.Count)
                    {
                        botListItems[middleIndex - ((i + 1) * multiplier)].content.SetActive(false);
                    }
                    else
                    {
                        currentItem = (BoatListItem)botListItems[middleIndex - ((i + 1) * multiplier)];
                        currentItem.InitBoatItem(BoatsHelper.Instance.BoatList[CurrentIndex + ((i + 1) * multiplier)],
                            this);
                        botListItems[middleIndex - ((i + 1) * multiplier)].content.SetActive(true);
                    }
                }

                multiplier = 1;
            }
        }
    }
}
