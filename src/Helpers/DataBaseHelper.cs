using System.Collections.Generic;
using System.Linq;
using Serialized;
using Static;
using UnityEngine;

namespace Helpers
{
    /// <summary>
    /// PlayerPrefs saves of the current and bought oars and boats and of the settings. The reads
    /// are static so they work before this helper wakes.
    /// </summary>
    public class DataBaseHelper : MonoBehaviour
    {
        private const string CurrentOarKey = "CURRENT_OAR_KEY";
        private const string BoughtOarKey = "BOUGHT_OAR_KEY";
        private const string CurrentBoatKey = "CURRENT_BOAT_KEY";
        private const string BoughtBoatKey = "BOUGHT_BOAT_KEY";
        private const string SettingsKey = "SETTINGS_KEY";

        public static DataBaseHelper Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// With nothing saved the item with Id 0 is current.
        /// </summary>
        public static int GetCurrentOarId()
        {
            return PlayerPrefs.GetInt(CurrentOarKey, 0);
        }

        public static int GetCurrentBoatId()
        {
            return PlayerPrefs.GetInt(CurrentBoatKey, 0);
        }

        /// <summary>
        /// One SavedItem JSON per line; empty when nothing is saved.
        /// </summary>
        public static string GetBoughtOarKey()
        {
            return PlayerPrefs.GetString(BoughtOarKey, string.Empty);
        }

        public static string GetBoughtBoatKey()
        {
            return PlayerPrefs.GetString(BoughtBoatKey, string.Empty);
        }

        public static Settings GetSettings()
        {
            var json = PlayerPrefs.GetString(SettingsKey, string.Empty);
            return json == string.Empty ? new Settings() : JsonUtility.FromJson<Settings>(json);
        }

        public void SaveCurrentOar(int oarId)
        {
            PlayerPrefs.SetInt(CurrentOarKey, oarId);
        }

        public void SaveCurrentBoat(int boatId)
        {
            PlayerPrefs.SetInt(CurrentBoatKey, boatId);
        }

        public void SaveBoughtOar(List<OarSet> oars)
        {
            PlayerPrefs.SetString(BoughtOarKey, ToSavedLines(oars));
        }

        public void SaveBoughtBoat(List<BoatSet> boats)
        {
            PlayerPrefs.SetString(BoughtBoatKey, ToSavedLines(boats));
        }

        public void SaveSettings(Settings settings)
        {
            PlayerPrefs.SetString(SettingsKey, JsonUtility.ToJson(settings));
        }

        /// <summary>
        /// Only bought items are written: the readers zero the prices of every saved entry.
        /// </summary>
        private static string ToSavedLines(IEnumerable<BaseItemSet> items)
        {
            return string.Concat(items.Where(x => x.IsBought)
                .Select(x => $"{JsonUtility.ToJson(new SavedItem { id = x.Id, isBought = true })}\n"));
        }
    }
}
