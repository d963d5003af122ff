/*
 * Wires three footer buttons to menu screens at Start: gold opens the add-gold grid, silver the
 * add-silver grid and earnings the earnings view. Each lambda reads MenuNavigator.Instance only
 * when clicked, not at Start.
 */
using UI.Menu;
using UnityEngine;

namespace UI.Shop
{
    public class PurseFooterView : MonoBehaviour
    {
        [SerializeField] private PurseFooterItemView _addGoldBtn;
        [SerializeField] private PurseFooterItemView _addSilverBtn;
        [SerializeField] private PurseFooterItemView _earningsBtn;
        // Use this for initialization
        private void Start()
        {
            _addGoldBtn.ItemBtn.onClick.AddListener(() => { MenuNavigator.Instance.ShowAddGoldGrid(); });

            _addSilverBtn.ItemBtn.onClick.AddListener(() => { MenuNavigator.Instance.ShowAddSilverGrid(); });

            _earningsBtn.ItemBtn.onClick.AddListener(() => { MenuNavigator.Instance.ShowEarningsView(); });
        }

    }
}
