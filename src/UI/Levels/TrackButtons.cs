/*
 * Chooses which of the four action buttons a task cell shows for one mode, and routes play and
 * both restart buttons to LevelsManager.OnLoadSingleMap, which checks again that the map is bought
 * and the mode opened. Completed modes offer a restart, a separate one once gold is won. Other
 * modes show a lock, a play button or a restart depending on access and on race results stored for
 * the current map.
 */
using System.Collections.Generic;
using Helpers;
using Localization;
using Models;
using Serialized;
using Static;
using UI.Dialogs;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;
using Data = Static.Data;

namespace UI.Levels
{
	public class TrackButtons : MonoBehaviour
	{
		[SerializeField] private Button _playGameBtn;
		[SerializeField] private Button lockGameBtn;
		[SerializeField] private Button _restartGameBtn;
		[SerializeField] private Button _restartWinGameBtn;
		private MapModeComplete _mapModeComplete;

		private void Start()
		{
			_playGameBtn.onClick.AddListener(() =>
			{
				LevelsManager.Instance.OnLoadSingleMap(_mapModeComplete);
			});
			_restartGameBtn.onClick.AddListener(() =>
			{
				LevelsManager.Instance.OnLoadSingleMap(_mapModeComplete);
			});
			_restartWinGameBtn.onClick.AddListener(() =>
			{
				LevelsManager.Instance.OnLoadSingleMap(_mapModeComplete);
			});
		}

		public void InitTaskButtons(MapModeComplete modeComplete)
		{
			_mapModeComplete = modeComplete;

			if (_mapModeComplete.IsCompleted)
			{
				// For a completed mode the gold place decides between the winner's restart and the
				// plain restart; lock and play are hidden.
				var goldT = _mapModeComplete.PricePlaces.Find(set => set.Place
				                                                     == Enums.RacePlace.Gold);
				if (goldT.IsCompleted)
                {
                    _restartWinGameBtn.gameObject.SetActive(true);
                    _restartGameBtn.gameObject.SetActive(false);
                }
				else
				{
					_restartWinGameBtn.gameObject.SetActive(false);
					_restartGameBtn.gameObject.SetActive(true);
				}
				lockGameBtn.gameObject.SetActive(false);
				_playGameBtn.gameObject.SetActive(false);
			}
			else
			{
				// Race results for the current map narrowed to this mode; the list stays empty
				// when none are stored.
				List<RaceInfo> raceInfo = new List<RaceInfo>();
				if (RaceInfoHelper.Instance.RaceInfos.Count > 0 &&
				    RaceInfoHelper.Instance.RaceInfos.ContainsKey(MapsHelper.Instance.CurrentMap.Id))
				{
					raceInfo = RaceInfoHelper.Instance.RaceInfos[MapsHelper.Instance.CurrentMap.Id]
						.FindAll(info => info.enumMode == modeComplete.EnumMode);
				}
				// Example: bought map, opened mode and no results show only play; with two stored
				// results restart replaces play; an unbought map shows the lock, plus restart if
				// results exist.
				bool isOpenMap = MapsHelper.Instance.CurrentMap.IsBought && _mapModeComplete.IsOpened;
				lockGameBtn.gameObject.SetActive(!isOpenMap);
				_playGameBtn.gameObject.SetActive(isOpenMap && raceInfo.Count == 0);
				_restartWinGameBtn.gameObject.SetActive(false);
				_restartGameBtn.gameObject.SetActive(raceInfo.Count > 0);
			}
		}
	}
}
