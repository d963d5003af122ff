using System;
using Helpers;
using ScriptableObjects;
using UI.TopPanel;
using UnityEngine;

namespace Static
{
    /// <summary>
    /// Player settings, saved as JSON by DataBaseHelper.
    /// </summary>
    [Serializable]
    public class Settings
    {
        public float SoundRate = 1;
        public bool IsFirstPerson;
        public float AccZero;
    }

    /// <summary>
    /// The wallet and the settings. Money starts from the start settings until something is saved.
    /// </summary>
    public class Data : MonoBehaviour
    {
        private const string GoldMoneyKey = "GOLD_MONEY_KEY";
        private const string SilverMoneyKey = "SILVER_MONEY_KEY";

        [SerializeField] private StartSettings _startSettings;

        public static Data Instance { get; private set; }

        public Settings Settings { get; private set; }

        public int CurrentGoldMoney => PlayerPrefs.GetInt(GoldMoneyKey, _startSettings.StartGold);
        public int CurrentSilverMoney => PlayerPrefs.GetInt(SilverMoneyKey, _startSettings.StartSilver);

        /// <summary>
        /// Settings are loaded here because other objects read them in their own Awake.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            Settings = DataBaseHelper.GetSettings();
        }

        /// <summary>
        /// Returns false and changes nothing when the balance would go below zero.
        /// </summary>
        public bool AddGoldMoney(int amount)
        {
            return SaveMoney(GoldMoneyKey, CurrentGoldMoney + amount);
        }

        public bool AddSilverMoney(int amount)
        {
            return SaveMoney(SilverMoneyKey, CurrentSilverMoney + amount);
        }

        private static bool SaveMoney(string key, int money)
        {
            if (money < 0)
            {
                return false;
            }

            PlayerPrefs.SetInt(key, money);
            // The money panel exists only in the menu scene.
            if (MoneyPanelView.Instance != null)
            {
                MoneyPanelView.Instance.OnUpdateMoney?.Invoke();
            }
            return true;
        }
    }
}
