/*
 * Fills one leaderboard row from a RaceInfo with a place icon, rewards and time text, and removes
 * itself when disabled.
 */
using System;
using Models;
using UnityEngine;
using UnityEngine.UI;

namespace UI.SingleMap
{
    public class LeadRow : MonoBehaviour
    {
        [SerializeField] private RaceIconView _iconView;
        [SerializeField] private RaceRewardView _rewardView;
        [SerializeField] private Text _maxTime;

        /// <summary>
        /// Init row for lead board
        /// </summary>
        /// <param name="info">info about model in row</param>
        public void InitLeadRow(RaceInfo info)
        {
            _iconView.Init(info.place);
            _rewardView.RewardViewInit(info);
            _maxTime.text = info != null ? Helpers.Converter.TimeToString(info.timeSec) : string.Empty;
        }

        /// <summary>
        /// Destroying on disable keeps rows from piling up when the board is rebuilt on the next
        /// show.
        /// </summary>
        private void OnDisable()
        {
            Destroy(gameObject);
        }
    }
}
