/*
 * Runs the main menu as a set of states. Every panel change goes through ReceiveEvent, which picks
 * the back action for the new state, remembers the state unless it is the energy dialog, sets the
 * top bar and raises OnSetActivePanel so panel listeners can switch. The back button and the
 * Escape key both call goBackDelegate. Start shows the loading state, waits 1.5 seconds, then
 * opens the merch or main menu. The public Click and Show methods are the entry points for buttons
 * and other scripts, and some of them replace the back action after ReceiveEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Enums;
using Helpers;
using Services;
using Static;
using UI.Dialogs;
using UI.Levels;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Menu
{
    public class MenuNavigator : MonoBehaviour
    {
        public static MenuNavigator Instance { get; private set; }
        
        /// <summary>
        /// Raised with each new state after the top bar is updated; skipped when nobody is
        /// subscribed.
        /// </summary>
        public event Action<MenuState> OnSetActivePanel;
        /// <summary>
        /// Steps to run once when leaving the energy dialog: each entry into that state adds
        /// another HideDialog handler, and ShowLastRemembered runs and clears them.
        /// </summary>
        private event Action _onGoBack;
        
        
        private bool _rememberLastMenuState;
        /// <summary>
        /// Latest state other than AddEnergyView, which clears _rememberLastMenuState, so going
        /// back from the energy dialog returns to the screen beneath it.
        /// </summary>
        private MenuState _lastMenuState;

        [SerializeField] private GameObject _panelTop;
        [SerializeField] private GameObject _systemDialog;

        [SerializeField] private Button _btnSettings;
        [SerializeField] private Button _btnBack;
        [SerializeField] private Button _showAbsButton;

        public GameObject exitPanel;

        [SerializeField] private AudioSource _menuAudioSource;

        public delegate void GoBackDelegate();

        /// <summary>
        /// Action for the back button and Escape; reassigned on every state change and null until
        /// the first ReceiveEvent in Start.
        /// </summary>
        public GoBackDelegate goBackDelegate;

        private void Awake()
        {
            Instance = this;
        }


        private void OnEnable()
        {
            _btnBack.onClick.AddListener(() => { goBackDelegate(); });
            _btnSettings.onClick.AddListener(ClickShowSettings);
            _showAbsButton.onClick.AddListener(ShowAdsForCoins);
        }

        // Start is called before the first frame update
        private IEnumerator Start()
        {
            _btnSettings.gameObject.SetActive(true);
            _btnBack.gameObject.SetActive(false);
            _panelTop.SetActive(false);
            ReceiveEvent(MenuState.LoadGame);
            // The loading state already sets the back action to the main menu, so Escape during
            // this wait opens it.
            yield return new WaitForSeconds(1.5f);
            ReceiveEvent(SceneHelper.Instance.IsLoadMyStaff ? MenuState.Merch : MenuState.Menu);
        }

        /// <summary>
        /// Deducts both prices only when both balances cover them; gold is deducted first and
        /// silver is skipped if that returns false. Example: 10 gold and 5 silver against prices of
        /// 3 gold and 8 silver fail on silver, so nothing is deducted and the gold grid opens.
        /// </summary>
        public bool IsBuyItem(int goldPrice, int silverPrice)
        {
            if (goldPrice <= Data.Instance.CurrentGoldMoney && silverPrice <= Data.Instance.CurrentSilverMoney)
            {
                return Data.Instance.AddGoldMoney(-goldPrice) && Data.Instance.AddSilverMoney(-silverPrice);
            }

            ShowAddGoldGrid();
            return false;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Runs whatever back action the current state set.
                goBackDelegate();
            }
        }


        private void ReceiveEvent(MenuState sentPanel)
        {
            _rememberLastMenuState = true;
            // Shop subpanels go back to the shop, levels to merch, the single map view to levels,
            // the main menu toggles the exit panel, and the other listed states go back to the
            // main menu; any other value throws.
            switch (sentPanel)
            {
                case MenuState.Menu:
                    _btnSettings.gameObject.SetActive(true);
                    _btnBack.gameObject.SetActive(false);
                    goBackDelegate = DoExitPanel;
                    break;
                case MenuState.ShopBoats:
                    goBackDelegate = OnClickShowShop;
                    break;
                case MenuState.ShopMaps:
                    goBackDelegate = OnClickShowShop;
                    break;
                case MenuState.ShopOars:
                    goBackDelegate = OnClickShowShop;
                    break;
                case MenuState.ShopPackage:
                    goBackDelegate = OnClickShowShop;
                    break;
                case MenuState.Levels:
                    goBackDelegate = ClickShowMerch;
                    break;
                case MenuState.SingleMapView:
                    goBackDelegate = ClickShowLevels;
                    break;
                case MenuState.AddEnergyView:
                    // Going back from the energy dialog restores the screen shown before it rather
                    // than a fixed one.
                    goBackDelegate = ShowLastRemembered;
                    _rememberLastMenuState = false;
                    _onGoBack += AddMoreEnergyView.Instance.HideDialog;
                    break;
                case MenuState.Results:
                case MenuState.Shop:
                case MenuState.LoadGame:
                case MenuState.Gold:
                case MenuState.Setings:
                case MenuState.Push_1:
                case MenuState.Sales:
                case MenuState.LoadMap:
                case MenuState.EveryDayBonus:
                case MenuState.Merch:
	                case MenuState.Silver:
	                case MenuState.Accelerometer:
	                case MenuState.EarningsView:
	                case MenuState.DialogView:
	                	goBackDelegate = OnClickShowMenu;
	                	break;
	                default:
	                	throw new ArgumentOutOfRangeException(nameof(sentPanel), sentPanel, null);
	            }

            if (_rememberLastMenuState)
            {
                _lastMenuState = sentPanel;
            }

            UpdateTopActive(sentPanel);

            if (OnSetActivePanel == null)
                return;
            OnSetActivePanel(sentPanel);
        }

        private void UpdateTopActive(MenuState sentPanel)
        {
	            _btnSettings.gameObject.SetActive(sentPanel == MenuState.Menu);
	            _btnBack.gameObject.SetActive(sentPanel != MenuState.Menu);

            // Settings shows only on the main menu and back everywhere else; the top panel hides
            // during game load, map load and the accelerometer screen.
            _panelTop.SetActive(sentPanel != MenuState.LoadGame && sentPanel != MenuState.LoadMap && sentPanel != MenuState.Accelerometer);
        }


        private void DoExitPanel()
        {
            // Toggles, so the same call opens and closes the exit panel; OnClickExitNo closes it
            // this way.
            exitPanel.SetActive(!exitPanel.activeSelf);
        }

        public void OnClickExitYes()
        {
            Application.Quit();
        }

        public void OnClickExitNo()
        {
            DoExitPanel();
        }
        
        public void OnClickShowAccelerometer()
        {
            ReceiveEvent(MenuState.Accelerometer);
        }

        public void OnClickShowPackageShop()
        {
            ReceiveEvent(MenuState.ShopPackage);
        }
        
        public void OnClickShowMenu()
        {
            ReceiveEvent(MenuState.Menu);
        }

        public void OnClickShowShop()
        {
            ReceiveEvent(MenuState.Shop);
        }

        public void ClickShowLoad()
        {
            ReceiveEvent(MenuState.LoadMap);
        }

        public void ShowAddGoldGrid()
        {
            ReceiveEvent(MenuState.Gold);
        }

        public void ShowSingleMapView()
        {
            ReceiveEvent(MenuState.SingleMapView);
        }

        public void ShowEarningsView()
        {
	            ReceiveEvent(MenuState.EarningsView);
	        }

	        public void ShowAddSilverGrid()
	        {
            ReceiveEvent(MenuState.Silver);
        }

        public void ShowSystemDialog()
        {
            // Opens the dialog directly without a state change, so the back action stays as it
            // was.
            _systemDialog.SetActive(true);
        }

        public void ShowAdsForCoins()
        {
            // The reward type is set before the ad is requested.
            AdsHelper.Instance.AdsRewardStatus = AdsRewardStatus.Gold;
            AdsHelper.Instance.OnShowRewarded();
        }

        public void ShowAddMoreCoinsDialog()
        {
            ReceiveEvent(MenuState.DialogView);
        }

        public void ClickShowShopMaps(bool hasBackToLevels)
        {
            // ReceiveEvent sets the back action to the shop, so the override has to follow it or
            // it would be overwritten.
            ReceiveEvent(MenuState.ShopMaps);
            if (hasBackToLevels)
            {
                goBackDelegate = ClickShowLevels;
            }
        }

        public void ClickShowShopBoats(bool backToMerch)
        {
            ReceiveEvent(MenuState.ShopBoats);
            if (backToMerch)
            {
                goBackDelegate = ClickShowMerch;
            }
        }


        public void ClickShowShopOars(bool backToMerch)
        {
            ReceiveEvent(MenuState.ShopOars);
            if (backToMerch)
            {
                goBackDelegate = ClickShowMerch;
            }
        }


        public void ClickShowSettings()
        {
            ReceiveEvent(MenuState.Setings);
        }

        public void ClickShowLevels()
        {
            ReceiveEvent(MenuState.Levels);
            // Init runs after the state change has been broadcast, and only when a level screen
            // exists.
            if (LevelsManager.Instance != null)
            {
                LevelsManager.Instance.Init();
            }
        }
        
        public void ClickShowMerch()
        {
            ReceiveEvent(MenuState.Merch);
        }


        public void ClickShowEveryDayBonus()
        {
            ReceiveEvent(MenuState.EveryDayBonus);
        }

        public void OnClickAddEnergy()
        {
            ReceiveEvent(MenuState.AddEnergyView);
        }

        private void ShowLastRemembered()
        {
            // AddEnergyView is never remembered, so this call adds no new handler before the
            // pending ones run and are cleared.
            ReceiveEvent(_lastMenuState);
            _onGoBack?.Invoke();
            _onGoBack = null;
        }
    }
}
