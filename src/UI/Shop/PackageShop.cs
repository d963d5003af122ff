/*
 * Lists the packages the player has not fully bought. On each enable, it first recomputes
 * IsBoughtTotal for every package not yet marked, using the bought state of the package's boats,
 * oars and maps. It then instantiates one prefabPackage item under content for each package still
 * not fully bought and sets the scroll position.
 */
using System;
using System.Linq;
using Helpers;
using Serialized;
using UI.ShopListItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Shop
{
    /// <summary>
    /// Descriptions:
    ///     * Package Shop
    /// </summary>
    public class PackageShop : MonoBehaviour
    {
        public GameObject content;

        public GameObject prefabPackage;

        public ScrollRect scrollRect;

        private void OnEnable()
        {
            InitPackageList();
        }

        public void InitPackageList()
        {
            CheckIsBoughtPackage();

            Helpers.PackageHelper.Instance.PackageList.ForEach((packageSet) =>
            {
                if (!packageSet.IsBoughtTotal)
                {
                    InstantiateItem(packageSet);
                }
            });

            // In ScrollRect a vertical normalized position of 1 is the top, so this large value
            // aims the list at its top end.
            scrollRect.verticalNormalizedPosition = 100f;
        }

        /// <summary>
        /// A package already marked fully bought is skipped, so this method never sets the flag
        /// back to false. Otherwise the flag starts true and is ANDed with IsBought of each boat,
        /// oar or map entry: a bought boat plus an unbought oar leaves it false. Level entries
        /// leave it unchanged, so a package holding only those becomes true, and an unknown
        /// ItemType throws.
        /// </summary>
        private static void CheckIsBoughtPackage()
        {
            PackageHelper.Instance.PackageList.ForEach((packageItem) =>
            {
                if (packageItem.IsBoughtTotal) return;

                packageItem.IsBoughtTotal = true;

                packageItem.PackageContent.ForEach((contentItem) =>
                {
                    switch (contentItem.ItemType)
                    {
                        case ItemType.boat:
                                // Single throws unless exactly one boat has this Id; the oar and
                                // map lookups below work the same way.
                                var boatContent = BoatsHelper.Instance.BoatList
                                                  .Single(boatSet => boatSet.Id == contentItem.Id);
                                packageItem.IsBoughtTotal = packageItem.IsBoughtTotal && boatContent.IsBought;
                            break;
                        case ItemType.oar:
                            var oar = OarsHelper.Instance.OarList
                                              .Single(oarSet => oarSet.Id == contentItem.Id);
                            packageItem.IsBoughtTotal = packageItem.IsBoughtTotal && oar.IsBought;
                            break;
                        case ItemType.map:
                            var map = MapsHelper.Instance.MapList
                                                .Single(mapSet => mapSet.Id == contentItem.Id);
                            packageItem.IsBoughtTotal = packageItem.IsBoughtTotal && map.IsBought;
                            break;
                        case ItemType.level_map:
                            break;
                        case ItemType.level_mode:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                });
            });
        }

        private void InstantiateItem(PackageSet packageSet)
        {
            // The new item is parented to content, and its local scale is reset to one before
            // PackageItem.Init receives the package.
            var box = Instantiate(prefabPackage, content.transform);
            box.transform.localScale = Vector3.one;
            box.GetComponent<PackageItem>().Init(packageSet);
        }
    }
}
