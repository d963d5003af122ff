/*
 * Turns survey events into in-game rewards. A closed survey, or a completion flag noticed in
 * Update, grants the reward currently selected in AdsHelper and then resets the selection, while a
 * rejected survey resets it without granting anything. Handlers are attached in OnEnable and
 * detached in OnDisable.
 */
using System;
using Plugins.Pollfish;
using UnityEngine;

namespace Helpers
{
	public class MyPollfishListener : MonoBehaviour
	{
		public void OnEnable()
		{
			Pollfish.surveyClosedEvent += GetPollfishReward;
			Pollfish.userRejectedSurveyEvent += RefreshRewardIndex;
			Pollfish.surveyCompletedEvent += surveyCompleted;
			Pollfish.surveyReceivedEvent += surveyReceived;
			Pollfish.surveyOpenedEvent += surveyOpened;
			Pollfish.surveyNotAvailableEvent += surveyNotAvailable;
			Debug.LogWarning($"Pollfish listeners added");
		}

		public void OnDisable()
		{
			Pollfish.userRejectedSurveyEvent -= RefreshRewardIndex;
			Pollfish.surveyCompletedEvent -= surveyCompleted;
			Pollfish.surveyReceivedEvent -= surveyReceived;
			Pollfish.surveyOpenedEvent -= surveyOpened;
			Pollfish.surveyClosedEvent -= GetPollfishReward;
			Pollfish.surveyNotAvailableEvent -= surveyNotAvailable;
			Debug.LogWarning($"Pollfish listeners removed");
		}

		private void Update()
		{
			if (!PollfishEventListener.surveyCompl)
			{
				return;
			}
			// GetPollfishReward leaves the completion flag set, so Update clears it here after
			// granting to keep the next frame from repeating the grant.
			GetPollfishReward();
			PollfishEventListener.surveyCompl = false;
		}

		/// <summary>
		/// Energy adds 60 and Gold adds 6; Nosing and MoreGold grant nothing. A survey closed
		/// without completion grants nothing.
		/// </summary>
		private static void GetPollfishReward()
		{
			// Without the completion flag, closing a survey grants nothing.
			if (!PollfishEventListener.surveyCompl)
			{
				return;
			}
			AudioHelper.Instance.PlayBuyBtnSound();
			Debug.LogWarning($"GetPollfishReward {AdsHelper.Instance.AdsRewardStatus}");
			switch (AdsHelper.Instance.AdsRewardStatus)
			{
				case AdsRewardStatus.Nosing:
					break;
				case AdsRewardStatus.Energy:
					EnergyHelper.Instance.SaveCurrentEnergy(EnergyHelper.GetCurrentEnergy() + 60);
					break;
				case AdsRewardStatus.Gold:
					Static.Data.Instance.AddGoldMoney(6);
					break;
				case AdsRewardStatus.MoreGold:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// Once the selection is back to Nosing, another call for the same survey grants no
			// reward.
			AdsHelper.Instance.AdsRewardStatus = AdsRewardStatus.Nosing;
		}

		private void RefreshRewardIndex()
		{
			AdsHelper.Instance.AdsRewardStatus = AdsRewardStatus.Nosing;
		}
		
		void surveyCompleted (string playfulSurveyAndSurveyPric) { }
		void surveyReceived(string playfulSurveyAndSurveyPrice) { }
		void surveyOpened() { }
		void surveyNotAvailable() { }
	}
}
