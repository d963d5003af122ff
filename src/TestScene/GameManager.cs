/*
 * Start sets up the race in a fixed order and reads the singletons of the helpers and managers, so
 * they must have woken first; OnEnable likewise needs RaceInfoHelper and PlayerEventManager to be
 * set. Other code reads race state through the static IsGameOver, CurrentWeather and
 * WeatherWasChanged, and the camera in use through ChangeCameraInfo. The three water AudioSources
 * are picked by the int value of a WaterSoundPower. SetPause stops them and keeps a list of the
 * ones it stopped, so unpausing plays those again.
 */
using System.Collections.Generic;
using Ambient;
using Boats;
using Bots;
using EventOwn;
using Helpers;
using Serialized;
using Services;
using Static;
using UI.GameLevel;
using UI.Levels;
using UnityEngine;
using Water;
using Water.Rain;

namespace TestScene
{
    /// <summary>
    /// Sets up the race scene: spends the energy, makes the player's raft, cameras and weather,
    /// starts bots and countdown, then drives the raft from input and owns pause and water sounds.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }
        /// <summary>
        /// Statics outlive the scene, so Start sets this back to false for each race and the
        /// showGameOver event sets it to true.
        /// </summary>
        public static bool IsGameOver { get; private set; }
        public static WeatherType CurrentWeather { get; private set; }
        public static bool WeatherWasChanged { get; private set; }

        [SerializeField] private Transform _playerSpawnPoint;
        [SerializeField] private GameObject _rafterPrefab;
        [SerializeField] private GameObject _waterBikeRafterPrefab;
        [SerializeField] private Player1stPersonCamera _firstPersonCamera;
        [SerializeField] private Player3rdPersonCamera _thirdPersonCamera;
        [SerializeField] private FollowByPlayer _rain;
        [SerializeField] private ShowWater _firstWater;
        [SerializeField] private AudioSource _littleWaterSound;
        [SerializeField] private AudioSource _middleWaterSound;
        [SerializeField] private AudioSource _highWaterSound;

        private BoatSimulator _boatSimulator;
        private readonly List<AudioSource> _pausedSounds = new List<AudioSource>();

        /// <summary>
        /// A new array is built on every read, and the order little, middle, high matters because
        /// SetAudioSource uses (int)power as its index.
        /// </summary>
        private AudioSource[] WaterSounds => new[] { _littleWaterSound, _middleWaterSound, _highWaterSound };

        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            RaceInfoHelper.Instance.showGameOver += OnShowGameOver;
            PlayerEventManager.Instance.SetOnPlayerCamera += OnSetPlayerCamera;
        }

        private void OnDisable()
        {
            RaceInfoHelper.Instance.showGameOver -= OnShowGameOver;
            PlayerEventManager.Instance.SetOnPlayerCamera -= OnSetPlayerCamera;
        }

        private void Start()
        {
            IsGameOver = false;
            var mode = MapsHelper.Instance.CurrentMode;
            // Long races and rodeos cost the full energy, and any other mode costs the cut amount.
            var cost = mode.EnumMode == EnumMode.LongRace || mode.EnumMode == EnumMode.Rodeo
                ? EnergyHelper.FullRaceEnergyCost
                : EnergyHelper.CuttedRaceEnergyCost;
            EnergyHelper.Instance.SaveCurrentEnergy(EnergyHelper.GetCurrentEnergy() - cost);

            // The rafter must be made before the boat's Start, which hands it the oar.
            var bundle = AssetBundleManager.Instance.GetAssetBundle(BoatsHelper.Instance.CurrentBoat.AssetBundleName, GameItemType.Boat);
            // The boat prefab is the first asset in the boat's bundle; GetAssetBundle loads the
            // bundle at once if it was not loaded before.
            var boat = (GameObject) Instantiate(bundle.LoadAllAssets()[0], _playerSpawnPoint.position, _playerSpawnPoint.rotation);
            boat.tag = Tags.Boat;
            _boatSimulator = boat.GetComponent<BoatSimulator>();
            // A bike simulator gets the water-bike rafter prefab, and any other boat gets the
            // standard rafter.
            _boatSimulator.CreateRafter(_boatSimulator is BikeSimulator ? _waterBikeRafterPrefab : _rafterPrefab);
            _boatSimulator.SetOar(OarsHelper.Instance.CurrentOar);
            _firstWater.InitShowWater(boat);
            _rain.SetUpPlayer(boat.transform);

            // The first-person view sits at the rafter's eyes, the third-person one follows the boat.
            _firstPersonCamera.SetUpPlayer(_boatSimulator.RafterView.FirstPersonCameraTransform);
            _thirdPersonCamera.SetUpPlayer(boat.transform);
            // The first view comes from the saved setting; later changes come through
            // OnSetPlayerCamera.
            SetCamera(Data.Instance.Settings.IsFirstPerson);

            // Random.Range with ints excludes the maximum, so the roll is 0 to 99. Find returns
            // the first weather whose inclusive Percents range holds the roll: a roll of 42 picks
            // an entry with Percents (30, 59). If no entry matches, the weather is Clear.
            var roll = Random.Range(0, 100);
            var weather = MapsHelper.Instance.CurrentMap.Weather.Find(x => roll >= x.Percents.x && roll <= x.Percents.y);
            CurrentWeather = weather != null ? weather.WeatherType : WeatherType.Clear;
            WeatherWasChanged = true;
            EventManager.Instance.FireEvent(EventManager.ChangeWeather, CurrentWeather);

            // The countdown is fired last, after the race UI and the bots are set up.
            RaceInfoView.Instance.OnSetupRace?.Invoke(mode);
            BotManager.Instance.InitBots();
            EventManager.Instance.FireEvent(EventManager.StartCountdown);
        }

        private void FixedUpdate()
        {
            // This runs on every physics step, and the input axes are read fresh each time.
            _boatSimulator.Move(Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), InputHelper.Accelerate);
        }

        /// <summary>
        /// Puts a bot's boat on the starting water beside the player's.
        /// </summary>
        public void AddBoats(GameObject boat)
        {
            // Each bot's boat goes through the same starting-water setup as the player's boat in
            // Start.
            _firstWater.InitShowWater(boat);
        }

        public void SetPause(bool isPause)
        {
            // At a timeScale of 0 Unity stops calling FixedUpdate, so the raft also stops taking
            // input while paused.
            Time.timeScale = isPause ? 0 : 1;
            if (isPause)
            {
                foreach (var source in WaterSounds)
                {
                    if (source.isPlaying)
                    {
                        source.Stop();
                        // Only the sounds that were playing are kept, so unpausing does not start
                        // sounds that were silent. A second pause call finds nothing playing and
                        // adds nothing.
                        _pausedSounds.Add(source);
                    }
                }
            }
            else
            {
                // The sounds were stopped, not paused, so Play starts each clip again from its
                // beginning.
                _pausedSounds.ForEach(x => x.Play());
                _pausedSounds.Clear();
            }
        }

        public void SetAudioSource(WaterSoundTrigger.WaterSoundPower power)
        {
            var sounds = WaterSounds;
            // For a power whose int value is 1, the middle sound plays and the little and high
            // sounds stop.
            for (var i = 0; i < sounds.Length; i++)
            {
                if (i != (int) power)
                {
                    sounds[i].Stop();
                }
                else if (!sounds[i].isPlaying)
                {
                    sounds[i].Play();
                }
            }
        }

        public void StopAllSoundSources()
        {
            foreach (var source in WaterSounds)
            {
                source.Stop();
            }
            // Clearing the list stops a later unpause from playing these sounds again.
            _pausedSounds.Clear();
        }

        private void OnShowGameOver(GameOverInfo info)
        {
            IsGameOver = true;
        }

        /// <summary>
        /// The finish turns its own camera on; a player camera then comes back only when asked to
        /// replace it.
        /// </summary>
        private void OnSetPlayerCamera(ChangeCameraInfo info)
        {
            // Only the player cameras are turned off here, and no current camera is recorded.
            if (info.Camera == ChangeCameraInfo.CameraType.Finish)
            {
                _firstPersonCamera.gameObject.SetActive(false);
                _thirdPersonCamera.gameObject.SetActive(false);
                return;
            }

            if (ChangeCameraInfo.CurrentCamera == ChangeCameraInfo.CameraType.Finish && !info.SetOnIfAnotherCameraIsOn)
            {
                return;
            }

            // Any camera type other than FirstPerson gives the third-person view.
            SetCamera(info.Camera == ChangeCameraInfo.CameraType.FirstPerson);
        }

        private void SetCamera(bool isFirstPerson)
        {
            _firstPersonCamera.gameObject.SetActive(isFirstPerson);
            _thirdPersonCamera.gameObject.SetActive(!isFirstPerson);
            // The camera recorded here is what the finish check above compares against.
            ChangeCameraInfo.SetCurrentCamera(isFirstPerson
                ? ChangeCameraInfo.CameraType.FirstPerson
                : ChangeCameraInfo.CameraType.ThirdPerson);
        }
    }
}
