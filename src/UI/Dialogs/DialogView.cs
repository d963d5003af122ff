/*
 * Sets the reward label from AdsHelper's current reward status each time the view is enabled, and
 * wires its two buttons. Cancel returns to the menu; agree switches the status to MoreGold, shows
 * 3 and calls OnShowRewarded.
 */
using Helpers;
using TapjoyUnity;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Dialogs
{
    public class DialogView : MonoBehaviour
    {
        [SerializeField] private Button _cancelBtn;
        [SerializeField] private Button _agreeBtn;
        [SerializeField] private Text _rewardText;

        private void OnEnable()
        {
            // Any other status leaves the label with its previous text.
            if (AdsHelper.Instance.AdsRewardStatus == AdsRewardStatus.Gold)
            {
                _rewardText.text = 2.ToString();
            }
            else if (AdsHelper.Instance.AdsRewardStatus == AdsRewardStatus.MoreGold)
            {
                _rewardText.text = 3.ToString();
            }
        }

        private void Start()
        {
            _cancelBtn.onClick.AddListener(() => { MenuNavigator.Instance.OnClickShowMenu(); });

            _agreeBtn.onClick.AddListener(() =>
            {
                _rewardText.text = 3.ToString();
                AdsHelper.Instance.AdsRewardStatus = AdsRewardStatus.MoreGold;
                AdsHelper.Instance.OnShowRewarded();
            });
        }
    }
}
