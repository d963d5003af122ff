/*
 * Wires the menu's main buttons to MenuNavigator and AdsHelper in Start, so both singletons must
 * be set by then. Play opens merch when _hasMainMenu is set and goes straight to the level screen
 * otherwise.
 */
using Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Menu
{
    public class MenuView : MonoBehaviour
    {
        [SerializeField] private bool _hasMainMenu;
        [SerializeField] private Button _offerWallBtn;
        [SerializeField] private Button _shopBtn;
        [SerializeField] private Button _purseBtn;
        [SerializeField] private Button _playBtn;

        private void Start()
        {
            _offerWallBtn.onClick.AddListener(AdsHelper.Instance.OpenTpjOfferWall);
            _shopBtn.onClick.AddListener(MenuNavigator.Instance.OnClickShowShop);
            _purseBtn.onClick.AddListener(MenuNavigator.Instance.ShowAddGoldGrid);
            _playBtn.onClick.AddListener(() =>
            {
                if (_hasMainMenu)
                    MenuNavigator.Instance.ClickShowMerch();
                else
                    MenuNavigator.Instance.ClickShowLevels();
            });
        }
    }
}
