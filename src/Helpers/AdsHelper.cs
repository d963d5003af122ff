using Plugins.Pollfish;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Helpers
{
    /// <summary>
    /// Rewarded and interstitial ads, Pollfish surveys and the Tapjoy offerwall. The reward status
    /// is chosen by the caller before an ad or survey opens.
    /// </summary>
    public class AdsHelper : MonoBehaviour
    {
        private const string RewardedPlacementId = "rewardedVideo";
        private const string InterstitialPlacementId = "video";
        private const string OfferwallPlacementName = "Offerwall";

        public static AdsHelper Instance { get; private set; }

        public AdsRewardStatus AdsRewardStatus { get; set; } = AdsRewardStatus.Nosing;

        private TJPlacement _offerwallPlacement;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            _offerwallPlacement = TJPlacement.CreatePlacement(OfferwallPlacementName);
            _offerwallPlacement.RequestContent();
        }

        public void OnShowRewarded()
        {
            Advertisement.Show(RewardedPlacementId, new ShowOptions { resultCallback = OnRewardedResult });
        }

        /// <summary>
        /// A finished ad pays 2 gold for Gold and 3 for MoreGold; any result clears the status.
        /// </summary>
        private void OnRewardedResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                if (AdsRewardStatus == AdsRewardStatus.Gold)
                {
                    Static.Data.Instance.AddGoldMoney(2);
                }
                else if (AdsRewardStatus == AdsRewardStatus.MoreGold)
                {
                    Static.Data.Instance.AddGoldMoney(3);
                }
            }

            AdsRewardStatus = AdsRewardStatus.Nosing;
        }

        public void OnShowInterstitial()
        {
            Advertisement.Show(InterstitialPlacementId);
        }

        /// <summary>
        /// MyPollfishListener pays the survey once it is completed.
        /// </summary>
        public void OnShowInterview()
        {
            Pollfish.ShowPollfish();
        }

        public void OpenTpjOfferWall()
        {
            if (_offerwallPlacement.IsContentReady())
            {
                _offerwallPlacement.ShowContent();
            }
            else
            {
                _offerwallPlacement.RequestContent();
            }
        }
    }
}
