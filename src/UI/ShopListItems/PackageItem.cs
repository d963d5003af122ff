/*
 * Shows a purchasable package: header, description, prices and a carousel of its contents, and
 * buys every content item once the player pays. Init must run first with a PackageSet; it fills
 * the texts and calls InitPackageList, which the arrow handlers call again after FindIndex moves
 * _currentIndex. Sprites and names are looked up in the boat, oar and map helpers by Id. Buying or
 * disabling destroys the whole GameObject, so each shown package is used once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serialized;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;
using EventOwn;

namespace UI.ShopListItems
{
    public class PackageItem : MonoBehaviour
    {
        public Text headerTxt;
        public Text descriptionTxt;
        public Text currentTxt;
        [SerializeField] private Text _goldPrice;
        [SerializeField] private Text _silverPrice;
        public GameObject priceBtnObj;
        [SerializeField] protected PackageSet PackageSet;

        public List<PackageImgItem> contentImgList;
        /// <summary>
        /// Starts at 1, so PackageContent needs at least two entries or the first InitPackageList
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private int _currentIndex = 1;
        private EventManager.EventWrapper selfDestroy;

        /// <summary>
        /// Because the object is destroyed on disable, hiding this item or any parent removes it
        /// for good, and it must be created again to show.
        /// </summary>
        protected void OnDisable()
        {
            Destroy(gameObject);
        }

        public void Init(PackageSet p)
        {
            PackageSet = p;
            headerTxt.text = PackageSet.Name;
            descriptionTxt.text = PackageSet.Description;
            _goldPrice.text = PackageSet.GoldPrice.ToString();
            _silverPrice.text = PackageSet.SilverPrice.ToString();
            InitPackageList();
        }

        /// <summary>
        /// Puts the current entry in the middle slot and fills the slots on either side. Example: 5
        /// slots gives middleIndex = 2; with current 1, slot 3 shows entry 0 and slot 4 is hidden.
        /// </summary>
        private void InitPackageList()
        {
            // Convert.ToInt32 rounds to nearest with ties to even: 5 slots give 4 * 0.5 = 2, and 3
            // slots give 1.
            var middleIndex = Convert.ToInt32((contentImgList.Count - 1) * 0.5f);
            var multiplier = -1;
            contentImgList[middleIndex].img.sprite = GetImgSprite(PackageSet.PackageContent[_currentIndex]);
            currentTxt.text = GetITemName(PackageSet.PackageContent[_currentIndex]);
            // The first pass uses multiplier = -1 (slots right of the middle, earlier entries);
            // the second uses +1.
            for (var j = 0; j < 2; j++)
            {
                for (var i = 0; i < middleIndex; i++)
                {
                    // The entry index is current ± (i + 1); an index outside PackageContent hides
                    // the mirrored slot instead of showing a sprite.
                    if (_currentIndex + (i + 1) * multiplier < 0 ||
                        _currentIndex + (i + 1) * multiplier >= PackageSet.PackageContent.Count)
                    {
                        contentImgList[middleIndex - (i + 1) * multiplier].content.SetActive(false);
                    }
                    else
                    {
                        // Slot and entry move in opposite directions: with multiplier -1 and
                        // middle 2, i = 0 puts entry current - 1 into slot 3.
                        contentImgList[middleIndex - (i + 1) * multiplier].img.sprite =
                            GetImgSprite(PackageSet.PackageContent[_currentIndex + (i + 1) * multiplier]);
                        contentImgList[middleIndex - (i + 1) * multiplier].content.SetActive(true);
                    }
                }
                multiplier = 1;
            }
        }

        /// <summary>
        /// Moves _currentIndex by j only when the result stays within 0 to count - 1; with count 3
        /// and index 2, j = 1 leaves it at 2. A j of 0 never moves it.
        /// </summary>
        private void FindIndex(int j, int count)
        {
            if (j > 0 && _currentIndex + j < count)
            {
                _currentIndex += j;
            }

            if (j < 0 && _currentIndex + j >= 0)
            {
                _currentIndex += j;
            }
        }

        /// <summary>
        /// Single throws if no boat, oar or map has pc.Id, or if more than one does; level_map,
        /// level_mode and any other type give a null sprite.
        /// </summary>
        private Sprite GetImgSprite(PackageContent pc)
        {
            switch (pc.ItemType)
            {
                case ItemType.boat:
                    return Helpers.BoatsHelper.Instance.BoatList.Single(y => y.Id == pc.Id)
                        .InventorySprite;

                case ItemType.oar:
                    return Helpers.OarsHelper.Instance.OarList.Single(y => y.Id == pc.Id)
                        .InventorySprite;

                case ItemType.map:
                    return Helpers.MapsHelper.Instance.MapList.Single(y => y.Id == pc.Id)
                        .InventorySprite;

                case ItemType.level_map:
                    return null;

                case ItemType.level_mode:
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Same lookup as GetImgSprite but returns the name; non-item types give null text.
        /// </summary>
        private string GetITemName(PackageContent pc)
        {
            switch (pc.ItemType)
            {
                case ItemType.boat:
                    return Helpers.BoatsHelper.Instance.BoatList.Single(y => y.Id == pc.Id)
                        .Name;

                case ItemType.oar:
                    return Helpers.OarsHelper.Instance.OarList.Single(y => y.Id == pc.Id)
                        .Name;

                case ItemType.map:
                    return Helpers.MapsHelper.Instance.MapList.Single(y => y.Id == pc.Id)
                        .Name;

                case ItemType.level_map:
                    return null;

                case ItemType.level_mode:
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Steps to the previous content entry (index - 1), then redraws the carousel.
        /// </summary>
        public void OnClickRightArrow()
        {
            FindIndex(-1, PackageSet.PackageContent.Count);
            InitPackageList();
        }

        /// <summary>
        /// Steps to the next content entry (index + 1), then redraws the carousel.
        /// </summary>
        public void OnClickLeftArrow()
        {
            FindIndex(1, PackageSet.PackageContent.Count);
            InitPackageList();
        }

        public void OnClickBuy()
        {
            // Nothing happens when MenuNavigator.Instance.IsBuyItem returns false for the
            // package's prices.
            if (!MenuNavigator.Instance.IsBuyItem(PackageSet.GoldPrice, PackageSet.SilverPrice)) return;
            // Each entry is bought through its helper in list order, and level_map and level_mode
            // entries are skipped. Any other type throws, by which point earlier entries have
            // already been bought.
            PackageSet.PackageContent.ForEach(x =>
            {
                switch (x.ItemType)
                {
                    case ItemType.boat:
                        // Single checks that the Id is present exactly once before that Id is
                        // passed on; a missing Id throws.
                        Helpers.BoatsHelper.Instance.OnBuyBoat(Helpers.BoatsHelper.Instance.BoatList.Single(y => y.Id == x.Id)
                            .Id);
                        break;

                    case ItemType.oar:
                        Helpers.OarsHelper.Instance.OnBuyOar(Helpers.OarsHelper.Instance.OarList.Single(y => y.Id == x.Id)
                            .Id);
                        break;

                    case ItemType.map:
                        Helpers.MapsHelper.Instance.OnBuyMap(Helpers.MapsHelper.Instance.MapList.Single(y => y.Id == x.Id)
                            .Id);
                        break;

                    case ItemType.level_map:
                        break;

                    case ItemType.level_mode:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            });
            // The sound plays and the item is destroyed only after all entries are bought.
            Helpers.AudioHelper.Instance.PlayBuyBtnSound();
            Destroy(gameObject);
        }
    }
}
