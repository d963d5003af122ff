/*
 * Builds the end-of-race summary when RaceInfoHelper raises showGameOver. CalculateGameOverInfo
 * reads the race snapshot from RaceInfoView, picks the matching price set, and works out the full
 * and newly earned rewards. ShowGameOverInfo then fills the panel, and SaveGameOverInfo records
 * the run and pays the new rewards. The reward fields are shared state between these steps, so
 * they must run in that order. After saving, a passed Qualification goes to MapsHelper and map and
 * mode availability is recomputed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DefaultNamespace;
using Enums;
using Helpers;
using Localization;
using Models;
using Serialized;
using Static;
using TestScene;
using UI.Levels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.GameLevel
{
    public class GameOverInfoPanel : MonoBehaviour
    {
        [SerializeField] private Image _winImage;
        [SerializeField] private Image _loseImage;
        [SerializeField] private Text _mapNameText;
        [SerializeField] private Text _modeNameText;
        [SerializeField] private Text _timeValueText;

        public Image MapImage;

        private bool _hasWin;

        private RaceInfoView.RaceValues _raceValues;

        private PricePlaceSet _placeSet;

        [SerializeField] private Text _rewardParrent;
        [SerializeField] private GameObject _silverRewardParrent;
        [SerializeField] private Text _silverRewardText;
        [SerializeField] private GameObject _goldRewardParrent;
        [SerializeField] private Text _goldRewardText;

        [SerializeField] private Button _replayBtn;
        [SerializeField] private Button _nextBtn;

        private int _fullSilverReward;
        private int _fullGoldReward;
        private int _silverRewardToAdd;
        private int _goldRewardToAdd;

        /// <summary>
        /// Gold paid for catching the goldfish in Rodeo; RaceInfoView shows the same value when it
        /// is caught.
        /// </summary>
        public const int GoldfishReward = 10;

        GameObject _mainPanel;

        private MapModeComplete _currentMode;

        private void Awake()
        {
            // The first child holds the visible panel; it stays hidden until a game over shows it.
            _mainPanel = transform.GetChild(0).gameObject;
            _mainPanel.SetActive(false);
        }

        private void OnEnable()
        {
            // Listeners are added on every enable and removed on disable.
            _replayBtn.onClick.AddListener(RestartRace);

            _nextBtn.onClick.AddListener(BackToMenu);

            RaceInfoHelper.Instance.showGameOver += CalculateGameOverInfo;
        }

        private void OnDisable()
        {
            _replayBtn.onClick.RemoveListener(RestartRace);
            _nextBtn.onClick.RemoveListener(BackToMenu);
            RaceInfoHelper.Instance.showGameOver -= CalculateGameOverInfo;
        }

        /// <summary>
        /// Sets _hasWin, _placeSet and the four reward fields from the race result; the ToAdd
        /// fields pay only for improvement over earlier results.
        /// </summary>
        private void CalculateGameOverInfo(GameOverInfo info)
        {
            _hasWin = info.IsWin;

            _currentMode = MapsHelper.Instance.CurrentMode;
            _raceValues = RaceInfoView.GetRaceValues();

            // Qualification and Rodeo use their first price set whatever the place. Other modes
            // take the set whose RacePlace equals the finishing place, and Find gives null when no
            // set matches, for example finishing fifth with sets only for places 1 to 3.
            _placeSet = _currentMode.EnumMode == EnumMode.Qualification ||
                        _currentMode.EnumMode == EnumMode.Rodeo
                ? _currentMode.PricePlaces[0]
                : _currentMode.PricePlaces.Find(x => x.RacePlace == _raceValues.RacePlace);

            if (_currentMode.EnumMode == EnumMode.Rodeo)
            {
                // The Rodeo entry saved for this map by an earlier finish, or null when the map
                // has no saved list or no Rodeo entry in it.
                var savedRodeoInfo = RaceInfoHelper.Instance.RaceInfos.ContainsKey(MapsHelper.Instance.CurrentMap.Id)
                    ? RaceInfoHelper.Instance.RaceInfos[MapsHelper.Instance.CurrentMap.Id]
                        ?.Find(x => x.enumMode == EnumMode.Rodeo)
                    : null;

                if (info.IsWin)
                {
                    // In Rodeo a reported win counts only when the finishing place equals the
                    // first set's place.
                    _hasWin = _raceValues.RacePlace == _placeSet.RacePlace;
                }

                if (_hasWin)
                {
                    _fullSilverReward = _raceValues.RacePoints;
                    _fullGoldReward = _raceValues.IsGotGoldFish ? GoldfishReward : 0;

                    if (savedRodeoInfo != null)
                    {
                        // Only the part above the saved result is added, never a negative amount:
                        // with 12 silver saved, collecting 15 adds 3 and collecting 10 adds 0.
                        _silverRewardToAdd = _fullSilverReward - savedRodeoInfo.silverReward > 0
                            ? _fullSilverReward - savedRodeoInfo.silverReward
                            : 0;
                        _goldRewardToAdd = _fullGoldReward - savedRodeoInfo.goldReward > 0
                            ? _fullGoldReward - savedRodeoInfo.goldReward
                            : 0;
                    }
                    else
                    {
                        _silverRewardToAdd = _fullSilverReward;
                        _goldRewardToAdd = _fullGoldReward;
                    }
                }
            }

            else if (_hasWin && _placeSet != null)
            {
                // Ends as the completed set with the lowest place number, that is the best place
                // finished before this run, or null if none is completed.
                PricePlaceSet bestCompletedSet = null;

                _currentMode.PricePlaces.ForEach(placeSet =>
                {
                    if (!placeSet.IsCompleted)
                        return;

                    if (bestCompletedSet == null)
                    {
                        bestCompletedSet = placeSet;
                        return;
                    }

                    if (placeSet.RacePlace < bestCompletedSet.RacePlace)
                    {
                        bestCompletedSet = placeSet;
                    }
                });

                // Full rewards are the set's totals and are saved as they are, while the ToAdd
                // fields hold only what gets paid now.
                _fullGoldReward = _placeSet.GoldReward;
                _fullSilverReward = _placeSet.SilverReward;

                if (bestCompletedSet != null)
                {
                    // Only beating the best earlier place pays, and only the difference: with
                    // third done (gold 1, silver 50) and first won now (gold 5, silver 200), 4
                    // gold and 150 silver are added. Repeating or doing worse pays nothing.
                    if (bestCompletedSet.RacePlace > _placeSet.RacePlace)
                    {
                        _goldRewardToAdd = _placeSet.GoldReward - bestCompletedSet.GoldReward;
                        _silverRewardToAdd = _placeSet.SilverReward - bestCompletedSet.SilverReward;
                    }
                    else
                    {
                        _goldRewardToAdd = 0;
                        _silverRewardToAdd = 0;
                    }
                }
                else
                {
                    _goldRewardToAdd = _fullGoldReward;
                    _silverRewardToAdd = _fullSilverReward;
                }
            }

            // The best completed set was read above, before SaveGameOverInfo marks this run's set
            // completed, so the run is not compared against itself.
            ShowGameOverInfo(info);
            SaveGameOverInfo(info);

            if (_hasWin && _currentMode.EnumMode == EnumMode.Qualification)
            {
                MapsHelper.Instance.OnQualificationPass(MapsHelper.Instance.CurrentMap);
            }

            // Runs after the save so availability reflects the newly completed mode and any passed
            // qualification.
            MapsHelper.Instance.InitMapAndModeAvailable();
        }

        private void ShowGameOverInfo(GameOverInfo info)
        {
            _winImage.gameObject.SetActive(_hasWin);
            _loseImage.gameObject.SetActive(!_hasWin);

            _mapNameText.text = LocalizationHelper.Instance.GetLocalStr(MapsHelper.Instance.CurrentMap.Name);

            var modeName = string.Empty;
            Common.GetModeName(MapsHelper.Instance.CurrentMode.EnumMode, ref modeName);
            _modeNameText.text = LocalizationHelper.Instance.GetLocalStr(modeName);

            MapImage.sprite = MapsHelper.Instance.CurrentMap.InventorySprite;

            _timeValueText.text =
                $"{LocalizationHelper.Instance.GetLocalStr("time_key")} " +
                $"{Converter.TimeToString(_raceValues.RaceTime)}";
            _timeValueText.alignment = TextAnchor.MiddleLeft;

            // Each reward row shows only when its amount to add is non-zero, and the whole reward
            // block hides when both are zero.
            _silverRewardParrent.gameObject.SetActive(_silverRewardToAdd == 0 ? false : true);
            _goldRewardParrent.gameObject.SetActive(_goldRewardToAdd == 0 ? false : true);
            _rewardParrent.gameObject.SetActive(_silverRewardToAdd != 0 || _goldRewardToAdd != 0);

            _silverRewardText.text = _silverRewardToAdd.ToString();
            _goldRewardText.text = _goldRewardToAdd.ToString();
            
            if (info.GameOverType == GameOverType.Finish)
            {
                // A finish opens the panel after 4 seconds. Other endings show it at once.
                StartCoroutine(ShowGameOverPanel(4f));
            }
            else
            {
                _mainPanel.SetActive(true);
            }
        }

        private void SaveGameOverInfo(GameOverInfo info)
        {
            // Only Finish endings are recorded or paid.
            if (info.GameOverType != GameOverType.Finish)
            {
                return;
            }

            // Only a win completes this price set; a failed attempt leaves it as it was. A win at a
            // place with no price set completes none.
            if (_placeSet != null)
            {
                _placeSet.IsCompleted |= _hasWin;
            }

            // Stores the full rewards rather than the amounts paid; the next Rodeo finish compares
            // against these totals. A loss, or a win with no matching set, is stored as third
            // place.
            RaceInfoHelper.Instance.AddRaceInfo(
                new RaceInfo
                {
                    goldReward = _fullGoldReward,
                    silverReward = _fullSilverReward,
                    timeSec = _raceValues.RaceTime,
                    enumMode = _currentMode.EnumMode,
                    place = _hasWin && _placeSet != null ? _placeSet.Place : RacePlace.Third
                }, MapsHelper.Instance.CurrentMap.Id);

            if (!_hasWin)
            {
                return;
            }

            // Pays the new rewards and marks the mode complete with this run's time, but only on
            // the current map's entry for the current mode and only if that mode is opened.
            MapsHelper.Instance.MapList.ForEach(mapSet =>
            {
                if (mapSet != MapsHelper.Instance.CurrentMap)
                {
                    return;
                }

                mapSet.MapModeComplete.ForEach(modeComplete =>
                {
                    if (modeComplete != _currentMode || !modeComplete.IsOpened)
                    {
                        return;
                    }

                    Data.Instance.AddGoldMoney(_goldRewardToAdd);
                    Data.Instance.AddSilverMoney(_silverRewardToAdd);
                    modeComplete.IsCompleted = true;
                    modeComplete.TimeSec = _raceValues.RaceTime;
                });
            });
        }

        private IEnumerator ShowGameOverPanel(float showAfter)
        {
            yield return new WaitForSeconds(showAfter);
            _mainPanel.SetActive(true);
        }

        /// <summary>
        /// After a loss an interstitial is always requested. After a win Random.Range(0, 10) gives
        /// 0 to 9, so only 7, 8 and 9 request one, 3 times in 10.
        /// </summary>
        public void BackToMenu()
        {
            if (!_hasWin)
            {
                AdsHelper.Instance.OnShowInterstitial();
            }
            else
            {
                if (UnityEngine.Random.Range(0, 10) > 6)
                    AdsHelper.Instance.OnShowInterstitial();
            }

            AudioHelper.Instance.StopSoundsSource();
            GameManager.Instance.StopAllSoundSources();

            // The flag is set before scene 1 loads, and pause is cleared only after the load call.
            SceneHelper.Instance.IsLoadMyStaff = true;
            SceneManager.LoadScene(1);
            GameManager.Instance.SetPause(false);
        }

        public void RestartRace()
        {
            AdsHelper.Instance.OnShowInterstitial();

            // LongRace and Rodeo need 20 energy. Other modes need 10.
            int chargeEnergy;
            switch (MapsHelper.Instance.CurrentMode.EnumMode)
            {
                case EnumMode.LongRace:
                case EnumMode.Rodeo:
                    chargeEnergy = EnergyHelper.FullRaceEnergyCost;
                    break;
                default:
                    chargeEnergy = EnergyHelper.CuttedRaceEnergyCost;
                    break;
            }

            // Without enough energy the restart falls back to BackToMenu, which may request
            // another interstitial, instead of reloading.
            if (EnergyHelper.GetCurrentEnergy() < chargeEnergy)
            {
                BackToMenu();
                return;
            }

            GameManager.Instance.SetPause(false);
            // Reloads the current scene by build index to restart the same race, with pause
            // cleared first.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
