/*
 * Wraps a footer entry's button and exposes it as ItemBtn so PurseFooterView can attach click
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Shop
{
    public class PurseFooterItemView : MonoBehaviour
    {
        [SerializeField] private Button _itemBtn;
        [SerializeField] private Button _bigItemBtn;

        public Button ItemBtn
        {
            get { return _itemBtn; }
        }
    }
}
