/*
 * Shows or hides the first child of this object whenever MenuNavigator announces a new active
 * panel, keeping it visible only while the announced MenuState equals panel.
 */
using UI.Menu;
using UnityEngine;

namespace EventOwn
{
    public class PanelActivityController : MonoBehaviour
    {
        public Enums.MenuState panel;

        private GameObject _content;
        private bool _isActive;

        private void Start()
        {
            MenuNavigator.Instance.OnSetActivePanel += UpdatePanelActivity;
        }

        private void Awake()
        {
            // Needs at least one child, because GetChild(0) throws if there is none.
            _content = transform.GetChild(0).gameObject;
        }

        private void UpdatePanelActivity(Enums.MenuState sentPanel)
        {
            if (_isActive == false)
            {
                if (sentPanel == panel)
                {
                    _content.SetActive(true);
                    _isActive = true;
                }
                else
                {
                    _content.SetActive(false);
                    _isActive = false;
                }
            }
            else
            {
                // While the panel is active, re-sending its own state does nothing; any other
                // state hides it.
                if (sentPanel != panel)
                {
                    _content.SetActive(false);
                    _isActive = false;
                }
            }
        }
    }
}
