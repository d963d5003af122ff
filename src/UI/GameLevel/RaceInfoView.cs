/*
 * Drives the race HUD and keeps the race's running numbers: time, Rodeo silver, the goldfish catch
 * and how many bots have finished. OnSetupRace calls SetUpInfo to prepare the display for the
 * current mode. The START_RACE event starts a clock that Update advances each frame, and player
 * events add Rodeo coins, the goldfish and missed-checkpoint penalties. A game over from
 * RaceInfoHelper stops the clock, and GameOverInfoPanel reads everything through the static
 * GetRaceValues, which depends on the Instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Enums;
using EventOwn;
using Helpers;
using Localization;
using Serialized;
using UI.Levels;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GameLevel
{
    public class RaceInfoView : MonoBehaviour
    {
        /// <summary>
        /// Snapshot of one race's results built by GetRaceValues; RacePlace counts from 1.
        /// </summary>
        public class RaceValues
        {
            public float RaceTime { get; set; }
            public float WinTime { get; set; }
            public int RacePlace { get; set; }
            public int RacePoints { get; set; }
            public int WinPoints { get; set; }
            public bool IsGotGoldFish { get; set; }
            public EnumMode RaceType { get; set; }
        }

        public static RaceInfoView Instance;
        
        public Text RaceTimeText;
        public Text SlalomRaceTimeText;
        public Text RodeoSilverText;
        public Text RodeoGoldText;
        public Text SlalomChekPointsText;

        [SerializeField] private Text _goldMoneyText;
        [SerializeField] private Text _silverMoneyText;

        public GameObject RaceTime;
        public GameObject RodeoCoinTextsParrend;

        [SerializeField] private Text _penaltyText;
        [SerializeField] private Text _passCheckpointText;

        private int _rodeoSilver;
        private int _winPoints;
        /// <summary>
        /// Counts BOT_FINISHED events; GetRaceValues turns this count into the player's place.
        /// </summary>
        private int _finishedBoats;

        private bool _increasingTimerIsOn, _elapsingTimerIsOn;
        private bool _isGoldfishCatch;

        /// <summary>
        /// _raceTime is the shown race clock in seconds, counted up from 0 and raised by penalties;
        /// _winTime is the last price set's time limit.
        /// </summary>
        private float _raceTime, _winTime, _startRaceTime;

        /// <summary>
        /// Assigned in OnEnable to call SetUpInfo; it stays null until then.
        /// </summary>
        public Action<MapModeComplete> OnSetupRace;

        private EventManager.EventWrapper _setUpRaceInfoEvent;
        private EventManager.EventWrapper _startRaceEvent;
        private EventManager.EventWrapper _gameOverEvent;
        private EventManager.EventWrapper _botFinishEvent;
        private EventManager.EventWrapper _collectBuoyEvent;
        private EventManager.EventWrapper _missCheckpointEvent;

        /// <summary>
        /// Seconds added to the race clock per missed checkpoint; Start replaces this default
        /// according to the mode.
        /// </summary>
        private float _missCheckpointPenalty = 10f;

        private Coroutine _showPenalty;
        
        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            // Set, not added, on every enable, so repeated enables run SetUpInfo once per setup.
            OnSetupRace = complete => { SetUpInfo(complete.EnumMode); };

            _startRaceEvent = new EventManager.EventWrapper(a =>
            {
                StartRace();
            });
            EventManager.Instance.Listen("START_RACE", _startRaceEvent);
            _botFinishEvent =
                new EventManager.EventWrapper(a =>
                {
                    _finishedBoats++;
                });
            EventManager.Instance.Listen("BOT_FINISHED", _botFinishEvent);

            PlayerEventManager.Instance.CollectCoin += AddRacePoints;
            PlayerEventManager.Instance.OnCatchGoldfish += CatchGoldFish;
            
            PlayerEventManager.Instance.MissCheckPoint += MissCheckpoint;
        }

        private void OnDisable()
        {
            EventManager.Instance.DestroyListener("START_RACE", _startRaceEvent);
            EventManager.Instance.DestroyListener("BOT_FINISHED", _botFinishEvent);
            PlayerEventManager.Instance.CollectCoin -= AddRacePoints;
            PlayerEventManager.Instance.OnCatchGoldfish -= CatchGoldFish;

            PlayerEventManager.Instance.MissCheckPoint -= MissCheckpoint;
        }

        private void Start()
        {
            _passCheckpointText.gameObject.SetActive(false);

            // Stops both timers on game over so the clock no longer advances once the race has
            // ended.
            RaceInfoHelper.Instance.showGameOver += _ =>
            {
                _elapsingTimerIsOn = _increasingTimerIsOn = false;
            };
            
            // CuttedSlalom1 and CuttedSlalom2 add 3 seconds per missed checkpoint; every other
            // mode adds 10.
            if (MapsHelper.Instance.CurrentMode.EnumMode == EnumMode.CuttedSlalom1 ||
                MapsHelper.Instance.CurrentMode.EnumMode == EnumMode.CuttedSlalom2)
            {
                _missCheckpointPenalty = 3;
            }
            else
            {
                _missCheckpointPenalty = 10;
            }
            
            // The penalty text is built once here, so it matches the penalty chosen just above.
            _penaltyText.text = $"+ {_missCheckpointPenalty} " +
                                $"{LocalizationHelper.Instance.GetLocalStr("penalty_text_key")}";
            _penaltyText.gameObject.SetActive(false);
            
            _goldMoneyText.text = Static.Data.Instance.CurrentGoldMoney.ToString();
            _silverMoneyText.text = Static.Data.Instance.CurrentSilverMoney.ToString();
        }

        /// <summary>
        /// Both timers are called every frame; each returns at once unless its flag is on.
        /// </summary>
        private void Update()
        {
            RaceElapsingTimer();
            RaceIncreasingTimer();
        }

        /// <summary>
        /// Switches on MapsHelper's current mode, resets the clock to 0 and takes the time limit
        /// from the last price set in the list. Timed modes show that limit as text and hide the
        /// Rodeo coin counters. Rodeo hides the limit, zeroes silver and shows gold as 0. Any other
        /// mode throws.
        /// </summary>
        public void SetUpInfo(EnumMode mode)
        {
            var mapModeComplete = MapsHelper.Instance.CurrentMode;
            // Needs a non-empty PricePlaces; with an empty list this index is -1 and the list
            // indexer throws.
            var lastPlace = mapModeComplete.PricePlaces[mapModeComplete.PricePlaces.Count - 1];
           Debug.LogWarning(mapModeComplete.EnumMode);
            switch (mapModeComplete.EnumMode)
            {
                case EnumMode.LongRace:
                case EnumMode.ParallelSprint:
                case EnumMode.Qualification:
                case EnumMode.CuttedSlalom1:
                case EnumMode.CuttedSlalom2:
                    SlalomRaceTimeText.gameObject.SetActive(true);

                    SlalomRaceTimeText.text = Converter.TimeToString(lastPlace.MaxTimeSec);
                    _raceTime = 0;
                    _winTime = lastPlace.MaxTimeSec;
                  
                    RaceTime.SetActive(true);
                    RodeoCoinTextsParrend.SetActive(false);
                    break;

                case EnumMode.Rodeo:
                    SlalomRaceTimeText.gameObject.SetActive(false);

                    _rodeoSilver = 0;
                    _raceTime = 0;
                    _winTime = lastPlace.MaxTimeSec;

                    RodeoGoldText.text = 0.ToString();
                    UpdateRaceTimeText();
                    UpdateRacePointsText();

                    RaceTime.SetActive(true);
                    RodeoCoinTextsParrend.SetActive(true);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void CatchGoldFish()
        {
            _isGoldfishCatch = true;
            // The Rodeo gold label jumps to the full goldfish reward, the same amount
            // GameOverInfoPanel pays.
            RodeoGoldText.text = GameOverInfoPanel.GoldfishReward.ToString();
            AudioHelper.Instance.PlayCatchFishSound();
        }

        private void StartElapsingTimer()
        {
            _elapsingTimerIsOn = true;
        }

        /// <summary>
        /// Counts _raceTime down by the frame time, clamps it at 0 and switches itself off there.
        /// </summary>
        private void RaceElapsingTimer()
        {
            if (!_elapsingTimerIsOn)
            {
                return;
            }

            _raceTime -= Time.deltaTime;

            if (_raceTime <= 0)
            {
                _raceTime = 0;
                _elapsingTimerIsOn = false;
            }

            UpdateRaceTimeText();
        }

        private void StartIncreasingTimer()
        {
            _increasingTimerIsOn = true;
        }

        /// <summary>
        /// Counts _raceTime up by the frame time while on, with no upper limit.
        /// </summary>
        private void RaceIncreasingTimer()
        {
            if (!_increasingTimerIsOn)
            {
                return;
            }

            _raceTime += Time.deltaTime;
            UpdateRaceTimeText();
        }

        private void UpdateRaceTimeText()
        {
            RaceTimeText.text = Converter.TimeToString(_raceTime);
        }

        private void UpdateRacePointsText()
        {
            RodeoSilverText.text = $"{_rodeoSilver}";
        }

        /// <summary>
        /// Requires Instance to be set. The place is the number of finished bots plus one, so with
        /// two bots already done the player is third. RacePoints is filled only for Rodeo and stays
        /// 0 otherwise, and any unlisted mode throws.
        /// </summary>
        public static RaceValues GetRaceValues()
        {
            var result = new RaceValues
            {
                RaceType = MapsHelper.Instance.CurrentMode.EnumMode,
                WinPoints = Instance._winPoints,
                WinTime = Instance._winTime
            };

            result.IsGotGoldFish = Instance._isGoldfishCatch;
            result.RacePlace = Instance._finishedBoats + 1;

            switch (result.RaceType)
            {
                case EnumMode.LongRace:
                case EnumMode.ParallelSprint:
                case EnumMode.Qualification:
                case EnumMode.CuttedSlalom1:
                case EnumMode.CuttedSlalom2:
                    result.RaceTime = Instance._raceTime;
                    break;

                case EnumMode.Rodeo:
                    result.RaceTime = Instance._raceTime;
                    result.RacePoints = Instance._rodeoSilver;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        /// <summary>
        /// START_RACE starts only the counting-up timer.
        /// </summary>
        private void StartRace()
        {
            StartIncreasingTimer();
        }

        /// <summary>
        /// Each collected coin adds one Rodeo silver point.
        /// </summary>
        private void AddRacePoints()
        {
            _rodeoSilver++;

            AudioHelper.Instance.PlayCollectCoinSound();

            UpdateRacePointsText();
        }

        private void MissCheckpoint()
        {
            _raceTime += _missCheckpointPenalty;
            UpdateRaceTimeText();
            // An overlapping penalty stops the earlier coroutine, so the text stays for the
            // latest one's 2.5 seconds.
            if (_showPenalty != null)
            {
                StopCoroutine(_showPenalty);
            }
            _showPenalty = StartCoroutine(ShowPenalty());
        }

        /// <summary>
        /// Shows the penalty text and hides it after the wait, unless MissCheckpoint stops this run
        /// first.
        /// </summary>
        private IEnumerator ShowPenalty()
        {
            _penaltyText.gameObject.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            _penaltyText.gameObject.SetActive(false);
        }
    }
}
