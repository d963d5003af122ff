#define SAVE
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using UI.Tabs.Bot;
using UnityEngine;

namespace Localization
{
    [System.Serializable]
    public class ItemJson
    {
        public string Key;
        public string Value;

        public ItemJson(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }

    public class LocalizationHelper : MonoBehaviour
    {
        private struct Languages
        {
            public const string RuRu = "ru_Ru";
            public const string EnUs = "en_Us";
        }

        public static LocalizationHelper Instance;

        private string _currentLangJson;
        private readonly Dictionary<string, string> _localization = new Dictionary<string, string>();

        public LanguageJson LanguageJsonToWriteEn = new LanguageJson();
        public LanguageJson LanguageJsonToWriteRu = new LanguageJson();

        private void Awake()
        {
            Instance = this;
            SetCurrentLanguage();
        }

        public string GetLocalStr(string id)
        {
            return _localization.ContainsKey(id) ? _localization[id] : _localization["no_localization"];
        }

        private void SetCurrentLanguage()
        {
            var lang = Application.systemLanguage.ToString();
              
            switch (lang)
            {
                case "en_Us":
                case "English":
                    LoadLanguage(LanguageJsonToWriteEn);
                    break;
                case "ru_Ru":
                case "Russian":
                    LoadLanguage(LanguageJsonToWriteRu);
                    break;
                default:
                    LoadLanguage(LanguageJsonToWriteEn);
                    break;
            }
        }

        private void LoadLanguage(LanguageJson langList)
        {
            foreach (var i in langList.Items)
            {
                _localization.Add(i.Key, i.Value);
            }
        }

        public void ReadFromFile()
        {
            LanguageJsonToWriteEn.Items.Clear();
            LanguageJsonToWriteRu.Items.Clear();

            var enFile = Path.Combine(Application.streamingAssetsPath, string.Format("{0}.json", Languages.EnUs));
            var ruFile = Path.Combine(Application.streamingAssetsPath, string.Format("{0}.json", Languages.RuRu));

            var serializerEn = new DataContractJsonSerializer(typeof(LanguageJson));
            if (File.Exists(enFile))
            {
                using (var stream = new FileStream(enFile, FileMode.OpenOrCreate))
                {
                    LanguageJsonToWriteEn = (LanguageJson) serializerEn.ReadObject(stream);
                }
            }

            var serializerRu = new DataContractJsonSerializer(typeof(LanguageJson));
            if (File.Exists(ruFile))
            {
                using (var stream = new FileStream(ruFile, FileMode.OpenOrCreate))
                {
                    LanguageJsonToWriteRu = (LanguageJson)serializerRu.ReadObject(stream);
                }
            }
        }

        public void SaveToJson()
        {
#if SAVE
            string enFile = string.Format("{0}/{1}.json", Application.streamingAssetsPath, Languages.EnUs);
            string ruFile = string.Format("{0}/{1}.json", Application.streamingAssetsPath, Languages.RuRu);
            var serializer = new DataContractJsonSerializer(typeof(LanguageJson));
            using (var stream = new FileStream(enFile, FileMode.Create))
            {
                serializer.WriteObject(stream, LanguageJsonToWriteEn);
            }

            using (var stream = new FileStream(ruFile, FileMode.Create))
            {
                serializer.WriteObject(stream, LanguageJsonToWriteRu);
            }
#endif
        }
        
        public void DublicateKeys()
        {
            LanguageJsonToWriteRu.Items.Clear();
            LanguageJsonToWriteEn.Items.ForEach(x =>
            {
                LanguageJsonToWriteRu.Items.Add(x);
            });
        }
    }
}
