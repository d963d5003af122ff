/*
 * Fills the qualification time labels: the gold place's MaxTimeSec as the target time and the
 * record's TimeSec as the player's time, each formatted by Converter.TimeToString after a
 * localized label.
 */
using System;
using Helpers;
using Localization;
using Serialized;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Levels
{
    public class TrackTimeView : MonoBehaviour
    {
        [SerializeField] private Text _currentTimeTxt;
        [SerializeField] private Text _maxTimeTxt;

        public void Init(MapModeComplete modeComplete)
        {
            PricePlaceSet maxTime = modeComplete.PricePlaces.Find(delegate(PricePlaceSet set)
            {
                return set.Place == Enums.RacePlace.Gold;
            });
            
            _maxTimeTxt.gameObject.SetActive(true);
            _currentTimeTxt.gameObject.SetActive(true);
            
            string maxTimeString = string.Format("{0} ", LocalizationHelper.Instance.GetLocalStr("max_time_key"));
            string maxTimeS = String.Empty;
            
            // Without a gold place the target label holds only its localized text and a trailing
            // space.
            if (maxTime != null)
            {
                maxTimeS = string.Format("{0}", Converter.TimeToString(maxTime.MaxTimeSec));
            }
            
            _maxTimeTxt.text = maxTimeString + maxTimeS;
            _currentTimeTxt.text = string.Format("{0} ", LocalizationHelper.Instance.GetLocalStr("time_key")) + string.Format("{0}", Converter.TimeToString(modeComplete.TimeSec));
        }
    }
}
