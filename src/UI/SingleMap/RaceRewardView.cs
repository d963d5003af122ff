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
            // Zero or negative silver leaves the reward hidden; the gold reward is never set here.
            if (info.silverReward <= 0) return;
            _silverReward.SetActive(true);
            _silverRewardValue.text = info.silverReward.ToString();
        }
    }
}
