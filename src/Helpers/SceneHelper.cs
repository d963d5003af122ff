/*
 * Keeps the screen from sleeping, clears IsLoadMyStaff at Start, and offers a static entry point
 * that starts loading a game level.
 */
using UnityEngine;

namespace Helpers
{
    public class SceneHelper :MonoBehaviour
    {
        public static SceneHelper Instance { get; private set; }

        public bool IsLoadMyStaff;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            IsLoadMyStaff = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// Map, bots, boat and oar are started in this order before CheckUploadStatus; for the oar,
        /// an empty name loads the current oar's bundle.
        /// </summary>
        public static void LoadGameLevelAsync()
        {
            MapsHelper.Instance.LoadMapAsync(string.Empty);

            BotsHelper.Instance.Init();

            BoatsHelper.Instance.LoadBoatAsync(string.Empty);
            OarsHelper.Instance.LoadOarAsync(string.Empty);
            Services.AssetBundleManager.Instance.CheckUploadStatus();
        }
    }
}
