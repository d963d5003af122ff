/*
 * Shows the gold and silver rewards of a race, each one only when it is positive.
 */
using Models;
using UnityEngine;
using UnityEngine.UI;

namespace UI.SingleMap
{
    public class RaceRewardView : MonoBehaviour
    {
        [SerializeField] private GameObject _goldReward;
        [SerializeField] private Text _goldRewardValue;
        [SerializeField] private GameObject _silverReward;
        [SerializeField] private Text _silverRewardValue;

        public void RewardViewInit(RaceInfo info)
        {
            // A reward of zero or less stays hidden.
            if (info.goldReward > 0)
            {
                _goldReward.SetActive(true);
                _goldRewardValue.text = info.goldReward.ToString();
            }
            // The silver check returns early, so it must stay after the gold branch; neither
            // reward object is ever switched off here.
            if (info.silverReward <= 0) return;
            _silverReward.SetActive(true);
            _silverRewardValue.text = info.silverReward.ToString();
        }
    }
}
