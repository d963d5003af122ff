/*
 * Shows the player's gold and silver from Data.Instance and opens the add-gold grid from its
 * button; other code redraws the panel through Instance.OnUpdateMoney.
 */
using System;
using Static;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.TopPanel
{
    public class MoneyPanelView : MonoBehaviour
    {
        public static MoneyPanelView Instance { get; private set; }

        [SerializeField] private Text _goldMoneyTxt;
        [SerializeField] private Text _silverMoneyTxt;
        [SerializeField] private Button _showBuyGoldGridBtn;

        public Action OnUpdateMoney { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // The method group is bound at Start, so MenuNavigator.Instance must already exist by
            // then.
            _showBuyGoldGridBtn.onClick.AddListener(MenuNavigator.Instance.ShowAddGoldGrid);
            OnUpdateMoney += UpdateMoneyTxt;
            if (OnUpdateMoney != null)
            {
                OnUpdateMoney();
            }
        }

        private void UpdateMoneyTxt()
        {
            // Without Data.Instance, the texts keep their previous values.
            if (Data.Instance == null) return;
            _goldMoneyTxt.text = Data.Instance.CurrentGoldMoney.ToString();
            _silverMoneyTxt.text = Data.Instance.CurrentSilverMoney.ToString();
        }
    }
}
