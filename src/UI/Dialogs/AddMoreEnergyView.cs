/*
 * Runs the add-energy dialog. ShowDialog opens it only while energy is below the maximum. Its
 * three buttons close it, trade 6 gold for 60 energy, or set an energy reward status and hand off
 * to AdsHelper. Closing and a successful purchase both hide the content and call MenuNavigator's
 * back delegate.
 */
using Helpers;
using Static;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Dialogs
{
    public class AddMoreEnergyView : MonoBehaviour
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private Button _getFreeBtn;
        [SerializeField] private Button _buyEnergyBtn;
        [SerializeField] private Button _closeBtn;

        public bool HasShow { get; private set; }

        /// <summary>
        /// Set to whichever instance last ran Awake, so callers reach the dialog through this
        /// static.
        /// </summary>
        public static AddMoreEnergyView Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // The content starts hidden unless ShowDialog ran before Start.
            _content.SetActive(HasShow);

            _closeBtn.onClick.AddListener(() =>
            {
                HideDialog();
                MenuNavigator.Instance.goBackDelegate();
            });

            _buyEnergyBtn.onClick.AddListener(() =>
            {
                // Either guard leaves gold and energy untouched; otherwise, with 10 gold and 30
                // energy, a press leaves 4 gold and saves 90 energy.
                if (Data.Instance.CurrentGoldMoney - 6 < 0)
                {
                    return;
                }

                if (EnergyHelper.GetCurrentEnergy() >= EnergyHelper.MaxEnergy)
                {
                    return;
                }

                Data.Instance.AddGoldMoney(-6);
                EnergyHelper.Instance.SaveCurrentEnergy(EnergyHelper.GetCurrentEnergy() + 60);
                HideDialog();
                MenuNavigator.Instance.goBackDelegate();
                AudioHelper.Instance.PlayBuyBtnSound();
            });

            _getFreeBtn.onClick.AddListener(() =>
            {
                AdsHelper.Instance.AdsRewardStatus = AdsRewardStatus.Energy;
                AdsHelper.Instance.OnShowInterview();
            });
        }

        public void ShowDialog()
        {
            if (EnergyHelper.GetCurrentEnergy() >= EnergyHelper.MaxEnergy)
            {
                return;
            }

            HasShow = true;
            MenuNavigator.Instance.OnClickAddEnergy();
            _content.SetActive(HasShow);
        }

        public void HideDialog()
        {
            HasShow = false;
            _content.SetActive(HasShow);
        }
    }
}
