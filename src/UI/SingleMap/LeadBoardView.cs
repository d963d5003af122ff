/*
 * Builds the leaderboard rows for the current map and mode, one LeadRow per price place that has a
 * recorded race. Rows are instantiated as children of this object in the order of placeSets.
 * LeadRow destroys itself on disable, so a fresh board is built on each show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serialized;
using UnityEngine;

namespace UI.SingleMap
{
    public class LeadBoardView : MonoBehaviour
    {
        [SerializeField] private GameObject _leadRowPrefab;

        public void InitLeadBoardView(List<PricePlaceSet> placeSets)
        {
            // Any return inside the lambda only skips this place: there is no race data, no entry
            // for the current map, or no race with the current mode and this place.
            placeSets.ForEach(set =>
            {
                var allRaceInfoses = Helpers.RaceInfoHelper.Instance.RaceInfos;
                if (allRaceInfoses.Count <= 0) return;
                if (!allRaceInfoses.ContainsKey(Helpers.MapsHelper.Instance.CurrentMap.Id))
                    return;
                var raceInfoses =
                    allRaceInfoses[Helpers.MapsHelper.Instance.CurrentMap.Id].FindAll(
                        info => info.enumMode == Helpers.MapsHelper.Instance.CurrentMode.EnumMode && set.Place == info.place);
                if (raceInfoses.Count <= 0) return;
                var rowGo = Instantiate(_leadRowPrefab, transform);
                var row = rowGo.GetComponent<LeadRow>();
                // Rodeo rows show the first race with the highest silverReward. Other modes show
                // the first race with the lowest timeSec, where a difference of at most 0 means
                // exact equality.
                if (Helpers.MapsHelper.Instance.CurrentMode.EnumMode == Levels.EnumMode.Rodeo)
                {
                    var maxReward = raceInfoses.Max(info => info.silverReward);
                    var maxRewardRaceInfo = raceInfoses.Find(info => info.silverReward == maxReward);
                    row.InitLeadRow(maxRewardRaceInfo);
                }
                else
                {
                    var minTime = raceInfoses.Min(info => info.timeSec);
                    var minTimeRaceInfo = raceInfoses.Find(info => (Math.Abs(info.timeSec - minTime) <= 0));
                    row.InitLeadRow(minTimeRaceInfo);
                }
            });
        }
    }
}
