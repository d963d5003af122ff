/*
 * Shop list rows: a base row shows an item set's name and sprite and resizes itself when clicked,
 * and the boat, map, oar and shop rows add prices and state on top. Each row must be initialised
 * through its Init method before use, because clicks and resizing read the cached set and
 * LayoutElement. Boat, map and oar rows send clicks to their owning shop's InitCurrentIndex
 * instead of resizing, and shop rows ignore clicks. ShopListItem can first resolve a sale entry to
 * the real boat, oar or map set before showing it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Serialized;
using UI.Shop;

namespace UI.ShopListItems
{
    /// <summary>
    /// Carries the type and name of the picked item, which ResetItemSelected compares to decide
    /// whether a row is the selected one.
    /// </summary>
    [Serializable]
    public class ResetItem
    {
        public ItemType type;
        public string name;

        public ResetItem(ItemType t, string name)
        {
            this.type = t;
            this.name = name;
        }
    }

    // Track all Item Types [Boat, Oar, Map]
    public class BaseListITem : MonoBehaviour
    {
        protected BaseItemSet baseItemSet;
        public Button btn;
        public Text nameItem;
        public Image img;
        public Image imgBack;
        protected LayoutElement layoutElement;
        public ItemType itemType;


        public GameObject content;

        private void Start()
        {
            // Start wires the click once; since OnClickItem is virtual, a subclass override
            // receives it instead of the base logic.
            btn.onClick.AddListener(OnClickItem);
        }

        public virtual void InitBaseItem(object o)
        {
            // Caches the LayoutElement for ResetItemSelected; o must be a BaseItemSet, otherwise
            // the cast throws InvalidCastException.
            layoutElement = GetComponent<LayoutElement>();
            baseItemSet = (BaseItemSet) o;
            nameItem.text = baseItemSet.Name;
            img.sprite = baseItemSet.InventorySprite;
        }

        public virtual void OnClickItem()
        {
            // Passes this row's own type and name, so its own ResetItemSelected always takes the
            // enlarged branch.
            ResetItemSelected(new ResetItem(this.itemType, baseItemSet.Name));
        }

        protected virtual void ResetItemSelected(ResetItem rs)
        {
            // Rows of another item type are left untouched.
            if (rs.type != itemType)
                return;
            // Matches by name, not by reference: the same name gives the selected size 150 by
            // 112.5, and any other name gives the normal 120 by 85.
            if (rs.name == baseItemSet.Name)
            {
                layoutElement.minWidth = 150f;
                layoutElement.preferredHeight = 112.5f;
            }
            else
            {
                layoutElement.minWidth = 120;
                layoutElement.preferredHeight = 85f;
            }
        }
    }

    // Boat Item
    public class BoatListItem : BaseListITem
    {
        private BoatSet _boardSet;
        private BoatShop _parent;

        [SerializeField] private Text _goldPriceText;
        [SerializeField] private Text _silverPriceText;

        public void InitBoatItem(object o, BoatShop parent)
        {
            // Base init runs first and casts o to BaseItemSet, so o must be a BoatSet that also
            // passes that cast.
            InitBaseItem(o);

            _parent = parent;

            _boardSet = (BoatSet) o;
            _goldPriceText.text = _boardSet.GoldPrice.ToString();
            _silverPriceText.text = _boardSet.SilverPrice.ToString();
        }

        public override void OnClickItem()
        {
            // Without a parent set by InitBoatItem, the click does nothing.
            if (null != _parent)
                _parent.InitCurrentIndex(_boardSet);
        }
    }

    // Map list item
    public class MapListItem : BaseListITem
    {
        private MapSet _mapSet;
        private MapShop _parent;
        public Text priceText;
        public GameObject lockGo;
        public GameObject okGo;

        public void InitMapItem(object o, MapShop parent)
        {
            InitBaseItem(o);

            _parent = parent;
            _mapSet = (MapSet) o;
            priceText.text = _mapSet.GoldPrice.ToString();
            // The lock shows for unbought maps; okGo is only updated for bought maps, where it
            // marks completion.
            lockGo.SetActive(!_mapSet.IsBought);
            if (_mapSet.IsBought)
            {
                okGo.SetActive(_mapSet.IsCompleted);
            }
        }

        public override void OnClickItem()
        {
            // Forwards to the owning shop; _parent is set only by InitMapItem, so that must run
            // first.
            _parent.InitCurrentIndex(_mapSet);
        }
    }

    // Oar list item
    public class OarListItem : BaseListITem
    {
        private OarSet _oarSet;
        private OarShop _parent;

        [SerializeField] private Text _goldPriceText;
        [SerializeField] private Text _silverPriceText;

        public void InitOarItem(object o, OarShop parent)
        {
            InitBaseItem(o);
            _parent = parent;
            _oarSet = (OarSet) o;
            _goldPriceText.text = _oarSet.GoldPrice.ToString();
            _silverPriceText.text = _oarSet.SilverPrice.ToString();
        }

        public override void OnClickItem()
        {
            _parent.InitCurrentIndex(_oarSet);
        }
    }

    // Shop Item
    public class ShopListItem : BaseListITem
    {
        private BaseItemSet _baseSet;
        private SaleItem _saleItem;
        [SerializeField] private Text _goldPrice;
        [SerializeField] private Text _silverPrice;
        [SerializeField] private bool _hasSale;
        [SerializeField] private Image _saleRedImage;
        [SerializeField] private Text _saleText;

        /// <summary>
        /// Overrides the base method, so calls through a BaseListITem reference reach it too.
        /// </summary>
        public override void InitBaseItem(object o)
        {
            // With _hasSale, o is a SaleItem that is resolved to its boat, oar or map set, and
            // Sale 0.25 shows as 25%. Otherwise o is used as the set directly.
            if (_hasSale)
            {
                _saleItem = (SaleItem) o;
                UpdateItemInSale(_saleItem);
                _saleText.text = (_saleItem.Sale * 100f) + "%";
            }
            else
            {
                _baseSet = (BaseItemSet) o;
            }
            // Base init receives the resolved set, not the SaleItem, so the name and sprite come
            // from the real item.
            base.InitBaseItem(_baseSet);


            // The prices shown are the set's own GoldPrice and SilverPrice; the sale factor
            // appears only in the sale text.
            _goldPrice.text = _baseSet.GoldPrice.ToString();
            _silverPrice.text = _baseSet.SilverPrice.ToString();
            _saleRedImage.gameObject.SetActive(_hasSale);
        }

        /// <summary>
        /// This override is empty, so clicks on a shop row neither resize it nor reach a parent.
        /// </summary>
        public override void OnClickItem()
        {
        }

        private void UpdateItemInSale(SaleItem o)
        {
            // Finds the set whose Id matches; First throws InvalidOperationException when none
            // matches, and an unknown GameItem throws ArgumentOutOfRangeException.
            switch (o.GameItem)
            {
                case GameItemType.Boat:
                    _baseSet = Helpers.BoatsHelper.Instance.BoatList.First(x => x.Id == o.Id);
                    break;
                case GameItemType.Oar:
                    _baseSet = Helpers.OarsHelper.Instance.OarList.First(x => x.Id == o.Id);
                    break;
                case GameItemType.Map:
                    _baseSet = Helpers.MapsHelper.Instance.MapList.First(x => x.Id == o.Id);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
