/*
 * Drives the map shop as a carousel over MapsHelper.Instance.MapList. CurrentIndex picks the map
 * shown in the detail area and in the middle slot of botListItems. Arrow buttons and swipes step
 * the index and redraw. A purchase is checked by MenuNavigator.IsBuyItem and applied by
 * MapsHelper.OnBuyMap. Maps are bought but not selected here, so the buy button is the only state
 * control, and the view recentres on MapsHelper's current map each time it is enabled.
 */
using Helpers;
using Serialized;
using UI.Menu;
using UI.ShopListItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Shop
{
    public class MapShop : AbstractShop
    {
        [SerializeField]
        private Image _mapImg;

        [SerializeField]
        private Text _mapInfo;

        [SerializeField]
        private Text _mapName;

        [SerializeField]
        private Text _mapPrice;

        [SerializeField]
        private Button _btnBuy;

        [SerializeField]
        private Button _rightArrowBtn;

        [SerializeField]
        private Button _leftArrowBtn;

        [SerializeField]
        private Button _footerRightArrowBtn;

        [SerializeField]
        private Button _footerLeftArrowBtn;

        /// <summary>
        /// Map last drawn. The buy handler reads its prices and Id, so a redraw must have happened
        /// first.
        /// </summary>
        private MapSet _mapSet;

        private void Start()
        {
            SwipeHelper.Instance.OnSwipeLeft += OnClickLeftArrow;
            SwipeHelper.Instance.OnSwipeRight += OnClickRightArrow;
            _btnBuy.onClick.AddListener(OnClickBuy);
            _footerRightArrowBtn.onClick.AddListener(OnClickRightArrow);
            _footerLeftArrowBtn.onClick.AddListener(OnClickLeftArrow);
            _rightArrowBtn.onClick.AddListener(OnClickRightArrow);
            _leftArrowBtn.onClick.AddListener(OnClickLeftArrow);
        }

        /// <summary>
        /// Turns on swipes for this panel and recentres on the current map. Any exception during
        /// recentring is swallowed.
        /// </summary>
        protected void OnEnable()
        {
            SwipeHelper.Instance.HasEnableSwipe = true;
            try
            {
                InitCurrentIndex(MapsHelper.Instance.CurrentMap);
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
            // FindIndex receives the step and the list size to move CurrentIndex, and the carousel
            // is then redrawn from the new index.
            FindIndex(1, MapsHelper.Instance.MapList.Count);
            InitBotList();
        }

        public override void OnClickLeftArrow()
        {
            FindIndex(-1, MapsHelper.Instance.MapList.Count);
            InitBotList();
        }

        private void UpdateMapItemInShop(MapSet mapItem)
        {
            _mapSet = mapItem;
            _mapImg.sprite = _mapSet.InventorySprite;
            _mapName.text = _mapSet.Name;
            _mapInfo.text = _mapSet.Info;
            // Only GoldPrice is displayed, although the buy check below passes both GoldPrice and
            // SilverPrice.
            _mapPrice.text = _mapSet.GoldPrice.ToString();
            BuyBtnActive(_mapSet.IsBought);
        }

        public void BuyBtnActive(bool isBought)
        {
            // The buy button is visible exactly while the map is not bought.
            _btnBuy.gameObject.SetActive(!isBought);
        }

        public void OnClickBuy()
        {
            if (!MenuNavigator.Instance.IsBuyItem(_mapSet.GoldPrice, _mapSet.SilverPrice))
            {
                return;
            }

            // The returned set replaces the shown one, and CurrentIndex is then found again by
            // search. InitCurrentIndex already ends in InitBotList, so the last two calls redraw
            // the same state once more.
            _mapSet = MapsHelper.Instance.OnBuyMap(_mapSet.Id);
            BuyBtnActive(_mapSet.IsBought);
            InitCurrentIndex(_mapSet);

            AudioHelper.Instance.PlayBuyBtnSound();
            UpdateMapItemInShop(_mapSet);
            InitBotList();
        }

        /// <summary>
        /// Finds the given map by != comparison. If it is absent, CurrentIndex is left unchanged
        /// before the redraw.
        /// </summary>
        public void InitCurrentIndex(MapSet mapSet)
        {
            for (var i = 0; i < MapsHelper.Instance.MapList.Count; i++)
            {
                if (MapsHelper.Instance.MapList[i] != mapSet)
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
            // Uses the same slot layout as the other carousels. Example with 3 slots (middle 1), 3
            // maps and CurrentIndex 2: pass -1 puts map 1 in slot 2; pass +1 wants index 3, which
            // is out of range, so slot 0 is hidden.
            var middleIndex = System.Convert.ToInt32((botListItems.Count - 1) * 0.5f);
            var multiplier = -1;

            var currentItem = (MapListItem) botListItems[middleIndex];
            currentItem.InitMapItem(MapsHelper.Instance.MapList[CurrentIndex], this);
            UpdateMapItemInShop(MapsHelper.Instance.MapList[CurrentIndex]);

            for (var j = 0; j < 2; j++)
            {
                for (var i = 0; i < middleIndex; i++)
                {
                    if (CurrentIndex + ((i + 1) * multiplier) < 0
                        || CurrentIndex + ((i + 1) * multiplier) >= MapsHelper.Instance.MapList.Count)
                    {
                        botListItems[middleIndex - ((i + 1) * multiplier)].content.SetActive(false);
                    }
                    else
                    {
                        currentItem = (MapListItem) botListItems[middleIndex - ((i + 1) * multiplier)];
                        currentItem.InitMapItem(MapsHelper.Instance.MapList[CurrentIndex + ((i + 1) * multiplier)],
                            this);
                        botListItems[middleIndex - ((i + 1) * multiplier)].content.SetActive(true);
                    }
                }

                multiplier = 1;
            }
        }

    }
}
