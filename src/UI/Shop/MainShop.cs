/*
 * Main shop menu. On Start, each of four buttons gets a listener that asks MenuNavigator to open
 * the boat, oar, map or package shop.
 */
using Helpers;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace UI.Shop
{
    public class MainShop : MonoBehaviour
    {
        [SerializeField]
        private Button _shopBoatsBtn;

        [SerializeField]
        private Button _shopOarsBtn;

        [SerializeField]
        private Button _shopMapsBtn;

        [SerializeField]
        private Button _shopAssetsBtn;

        private void Start()
        {
            // The three item-shop openers are given false as passed here, while the package shop
            // opener takes no argument.
            _shopBoatsBtn.onClick.AddListener(() => MenuNavigator.Instance.ClickShowShopBoats(false));
            _shopOarsBtn.onClick.AddListener(() => MenuNavigator.Instance.ClickShowShopOars(false));
            _shopMapsBtn.onClick.AddListener(() => MenuNavigator.Instance.ClickShowShopMaps(false));
            _shopAssetsBtn.onClick.AddListener(() => MenuNavigator.Instance.OnClickShowPackageShop());
        }
    }
}
