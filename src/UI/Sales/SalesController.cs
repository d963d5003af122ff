/*
 * Runs the sales panel. It shows a row of sale entries, each naming a boat, oar or map by type and
 * Id; the current entry is shown in detail and can be bought. Start wires the buy button, shows
 * the first entry and schedules SetSale a second later, which stores each entry's base prices and
 * lowers the matching helper prices. The arrows move CurrentIndex without wrapping and rebuild the
 * row through InitBotList, which also calls UpdateItemInSale to pick the stats panel and prices
 * for the entry's type. Opening the Sales panel resets the view to the first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EventOwn;
using Helpers;
using Serialized;
using Static;
using UI.Menu;
using UI.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Sales
{
    public class SalesController : AbstractShop
    {
        public List<SaleItem> saleList;
        public Image boatImg;
        
        [SerializeField]
        private Button _btnBuy;
        [SerializeField]
        private Text _saleGoldPrice;
        [SerializeField]
        private Text _saleSilverPrice;

        public SalesStats statsBoat;
        public SalesStats statsOar;
        public SalesStats statsMap;

        /// <summary>
        /// The set last shown in detail for each type; only the one matching the current entry's
        /// type is kept up to date.
        /// </summary>
        private BoatSet _boardSet;
        private OarSet _oarSet;
        private MapSet _mapSet;

        // The helper's lists are kept across scenes, so their prices are discounted once a run.
        private static BoatsHelper _discountedHelper;

        protected void OnEnable()
        {
            // Added on every OnEnable and removed on OnDisable, so opening the Sales panel runs
            // InitCurrentIndex once.
            MenuNavigator.Instance.OnSetActivePanel += OnSetActivePanel;
        }

        protected void OnDisable()
        {
            MenuNavigator.Instance.OnSetActivePanel -= OnSetActivePanel;
        }

        private void OnSetActivePanel(Enums.MenuState state)
        {
            if (state == Enums.MenuState.Sales)
                InitCurrentIndex();
        }

        public void Start()
        {
            _btnBuy.onClick.AddListener(OnClickBuy);
            // Any exception from this first fill, for example from an empty saleList, is
            // swallowed, so SetSale still gets scheduled.
            try
            {
                InitCurrentIndex();
            }
            catch {}

            // Invoke finds SetSale by its name, so renaming the method stops the discount without
            // any error. Because SetSale runs a second later, the fill above shows the prices as
            // they were at that moment.
            Invoke("SetSale", 1f);
        }

        /// <summary>
        /// Saves the base prices into each SaleItem, then lowers the item's own prices in place.
        /// For example, with a sale of 0.25, a price of 100 becomes 100 - 25 = 75. The cast
        /// truncates, so 0.25 on 99 takes off 24. The discount is taken once for the helper's lists.
        /// </summary>
        private void SetSale()
        {
            // Without Data.Instance nothing is discounted. The check against _discountedHelper
            // stops a second call for the same BoatsHelper from discounting again, and since the
            // whole method returns, this also covers the oar and map lists.
            if (Data.Instance == null || _discountedHelper == BoatsHelper.Instance)
            {
                return;
            }
            _discountedHelper = BoatsHelper.Instance;
            saleList.ForEach(saleItem =>
            {
                switch (saleItem.GameItem)
                {
                    case GameItemType.Boat:
                        BoatsHelper.Instance.BoatList.ForEach(boatSet =>
                        {
                            // Every set with a matching Id is discounted. When several sets share
                            // the Id, the base prices come from the last one; when none matches,
                            // the entry's base prices stay unchanged.
                            if (boatSet.Id != saleItem.Id) return;
                            saleItem.BaseGoldPrice = boatSet.GoldPrice;
                            saleItem.BaseSilverPrice = boatSet.SilverPrice;
                            // A Sale of 0 leaves the price as it is, and a Sale of 1 brings it to
                            // 0.
                            boatSet.GoldPrice -= (int) (boatSet.GoldPrice*saleItem.Sale);
                            boatSet.SilverPrice -= (int) (boatSet.SilverPrice*saleItem.Sale);
                        });
                        break;
                    case GameItemType.Oar:
                        OarsHelper.Instance.OarList.ForEach(oarSet =>
                        {
                            if (oarSet.Id != saleItem.Id) return;
                            saleItem.BaseGoldPrice = oarSet.GoldPrice;
                            saleItem.BaseSilverPrice = oarSet.SilverPrice;
                            oarSet.GoldPrice -= (int) (oarSet.GoldPrice*saleItem.Sale);
                            oarSet.SilverPrice -= (int) (oarSet.SilverPrice*saleItem.Sale);
                        });
                        break;
                    case GameItemType.Map:
                        MapsHelper.Instance.MapList.ForEach(mapSet =>
                        {
                            if (mapSet.Id != saleItem.Id) return;
                            saleItem.BaseGoldPrice = mapSet.GoldPrice;
                            saleItem.BaseSilverPrice = mapSet.SilverPrice;
                            mapSet.GoldPrice -= (int) (mapSet.GoldPrice*saleItem.Sale);
                            mapSet.SilverPrice -= (int) (mapSet.SilverPrice*saleItem.Sale);
                        });
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            });
        }
        
        public override void OnClickRightArrow()
        {
            // FindIndex stops at either end, so the right arrow on the last entry just rebuilds
            // the same view.
            FindIndex(1, saleList.Count);
            InitBotList();
        }
        public override void OnClickLeftArrow()
        {
            FindIndex(-1, saleList.Count);
            InitBotList();
        }


        #region Update
        private void UpdateItemInSale()
        {
            // Each branch finds the helper set with the entry's Id. First throws
            // InvalidOperationException when no set has that Id, and an unknown type throws
            // ArgumentOutOfRangeException.
            switch (saleList[CurrentIndex].GameItem)
            {
                case GameItemType.Boat:
                    UpdateItemInShop(BoatsHelper.Instance.BoatList.First(x =>  x.Id == saleList[CurrentIndex].Id));
                    break;
                case GameItemType.Oar:
                    UpdateItemInShop(OarsHelper.Instance.OarList.First(x =>  x.Id == saleList[CurrentIndex].Id));
                    break;
                case GameItemType.Map:
                    UpdateItemInShop(MapsHelper.Instance.MapList.First(x =>  x.Id == saleList[CurrentIndex].Id));
                    break;
                    default:
                        throw new ArgumentOutOfRangeException();
            }
        }
        
        private void UpdateItemInShop(BoatSet o)
        {
            _boardSet = o;
            boatImg.sprite = _boardSet.InventorySprite;
            // Only the stats panel for the shown type is active, so a panel filled earlier for
            // another type stays hidden.
            statsBoat.gameObject.SetActive(true);
            statsOar.gameObject.SetActive(false);
            statsMap.gameObject.SetActive(false);
            statsBoat.Init(_boardSet, saleList[CurrentIndex]);
            BuyBtnActive(_boardSet.IsBought);

            // These texts show the helper's current price, which is the lowered one once SetSale
            // has run; the base prices go to the stats panel.
            _saleGoldPrice.text = _boardSet.GoldPrice.ToString();
            _saleSilverPrice.text = _boardSet.SilverPrice.ToString();
        }
        
        private void UpdateItemInShop(OarSet o)
        {
            _oarSet = o;
            boatImg.sprite = _oarSet.InventorySprite;
            statsBoat.gameObject.SetActive(false);
            statsOar.gameObject.SetActive(true);
            statsMap.gameObject.SetActive(false);
            
            statsOar.Init(_oarSet, saleList[CurrentIndex]);
            BuyBtnActive(_oarSet.IsBought);
            _saleGoldPrice.text = _oarSet.GoldPrice.ToString();
            _saleSilverPrice.text = _oarSet.SilverPrice.ToString();
        }
        
        private void UpdateItemInShop(MapSet o)
        {
            _mapSet = o;
            boatImg.sprite = _mapSet.InventorySprite;
            statsBoat.gameObject.SetActive(false);
            statsOar.gameObject.SetActive(false);
            statsMap.gameObject.SetActive(true);
            
            statsMap.Init(_mapSet, saleList[CurrentIndex]);
            BuyBtnActive(_mapSet.IsBought);
            _saleGoldPrice.text = _mapSet.GoldPrice.ToString();
            _saleSilverPrice.text = _mapSet.SilverPrice.ToString();
        }
        #endregion
        public void BuyBtnActive(bool isBought)
        {
            _btnBuy.gameObject.SetActive(!isBought);
        }


        #region Interface impementation
        public void OnClickBuy()
        {
            // Prices are read from the helper list at the time of the click, so after SetSale the
            // check uses the discounted price.
            switch (saleList[CurrentIndex].GameItem)
            {
                case GameItemType.Boat:
                    var boat = BoatsHelper.Instance.BoatList.First(x => x.Id == saleList[CurrentIndex].Id);
                    // Returns without buying when IsBuyItem reports false; otherwise the helper's
                    // buy call returns the set, and its IsBought drives the button.
                    if (!MenuNavigator.Instance.IsBuyItem(boat.GoldPrice, boat.SilverPrice)) return;
                    boat = BoatsHelper.Instance.OnBuyBoat(boat.Id);
                    BuyBtnActive(boat.IsBought);
                    break;
                case GameItemType.Oar:
                    var oar = OarsHelper.Instance.OarList.First(x => x.Id == saleList[CurrentIndex].Id);
                    if (!MenuNavigator.Instance.IsBuyItem(oar.GoldPrice, oar.SilverPrice)) return;
                    oar = OarsHelper.Instance.OnBuyOar(oar.Id);
                    BuyBtnActive(oar.IsBought);
                    break;
                case GameItemType.Map:
                    var map = MapsHelper.Instance.MapList.First(x => x.Id == saleList[CurrentIndex].Id);
                    if (!MenuNavigator.Instance.IsBuyItem(map.GoldPrice, map.SilverPrice)) return;
                    map = MapsHelper.Instance.OnBuyMap(map.Id);
                    BuyBtnActive(map.IsBought);
                    break;
                    default:
                        throw new ArgumentOutOfRangeException();
            }
            
        }
        #endregion

        #region Init botList
        void InitCurrentIndex(SaleItem saleItem)
        {
            for (int i = 0; i < saleList.Count; i++)
            {
                // Entries are compared with !=; when none matches, CurrentIndex keeps its previous
                // value and the row is rebuilt anyway.
                if (saleList[i] != saleItem) continue;
                CurrentIndex = i;
                break;

            }
            InitBotList();
        }
        
        public void InitCurrentIndex()
        {
            // Always starts from the first entry, which is what both Start and the opening of the
            // panel show.
            CurrentIndex = 0;
            InitBotList();
        }
        
        /// <summary>
        /// Fills the bottom row with the current item in the middle slot. The first pass of j fills
        /// the slots to the right with earlier sale items, because the slot index is middleIndex+
        /// when multiplier is -1. The second pass fills the slots to the left with later items. For
        /// example, with 5 slots, middleIndex = 2. Slots past either end of the list are hidden.
        /// </summary>
        void InitBotList()
        {
            // Convert.ToInt32 rounds the float: 5 slots give (5-1)*0.5 = 2, and 3 slots give 1.
            int middleIndex = Convert.ToInt32((botListItems.Count - 1) * 0.5f);
                int multiplier = -1;
            
                // Wraps back to the start when the index is out of range.
                if (CurrentIndex >= saleList.Count)
                {
                    CurrentIndex = 0;
                }
                // An empty saleList makes this index throw.
                botListItems[middleIndex].InitBaseItem(saleList[CurrentIndex]);
                UpdateItemInSale();
                        
                //init elements next the center
                for (int j = 0; j < 2; j++)
                {
                    // Trace for 5 slots, 3 entries and CurrentIndex 0: the first pass looks at
                    // entries -1 and -2 and hides slots 3 and 4; the second pass puts entry 1 in
                    // slot 1 and entry 2 in slot 0.
                    for (int i = 0; i < middleIndex; i++)
                    {
                        //if last or first
                        if (CurrentIndex + (i + 1) * multiplier < 0 || CurrentIndex + (i + 1) * multiplier >= saleList.Count)
                        {
                            botListItems[middleIndex - (i + 1) * multiplier].content.SetActive(false);
                        }
                        else
                        {
                            botListItems[middleIndex - (i + 1) * multiplier].InitBaseItem(saleList[CurrentIndex + (i + 1) * multiplier]);
                            botListItems[middleIndex - (i + 1) * multiplier].content.SetActive(true);
                        }
                    }
                    // The second pass runs the same loop with the direction flipped.
                    multiplier = 1;
                }
        }

        #endregion
        
     
    }
}
