/*
 * Keeps each race's best results per mode and finishing place and stores them in PlayerPrefs.
 * RaceInfos maps a race id to its result list; Start loads it from the saved string, and
 * AddRaceInfo merges a new result and then rewrites the whole save. Because every save replaces
 * the stored string with what is in memory, loading must happen before the first AddRaceInfo call.
 */
using System;
using System.Collections.Generic;
using Models;
using Serialized;
using UnityEngine;

namespace Helpers
{
    public class RaceInfoHelper : MonoBehaviour
    {
        private const string RaceInfoKey = "RACE_INFO_KEY";

        public Action<GameOverInfo> showGameOver;

        public static RaceInfoHelper Instance { get; private set; }

        public Dictionary<int, List<RaceInfo>> RaceInfos { get; } = new Dictionary<int, List<RaceInfo>>();


        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            InitRaceInfo();
        }
        

        public void AddRaceInfo(RaceInfo info, int id)
        {
            if (!RaceInfos.ContainsKey(id))
            {
                RaceInfos.Add(id, new List<RaceInfo>());
            }

            // A result matching an existing mode and place pair is merged into it; a new pair is
            // appended.
            RaceInfo savedInfo = RaceInfos[id].Find(raceInfo => raceInfo.enumMode == info.enumMode && raceInfo.place == info.place);
            if (savedInfo != null)
            {
                // A saved entry changes only for a faster time, or in Rodeo mode for any time.
                // Example: saved 90 s with 5 gold and a new 80 s with 3 gold gives 80 s and 5
                // gold; a new 100 s outside Rodeo is ignored.
                if (info.timeSec < savedInfo.timeSec || info.enumMode == UI.Levels.EnumMode.Rodeo)
                {
                    if (info.silverReward > savedInfo.silverReward)
                    {
                        savedInfo.silverReward = info.silverReward;
                    }

                    if (info.goldReward > savedInfo.goldReward)
                    {
                        savedInfo.goldReward = info.goldReward;
                    }

                    // In Rodeo a slower run can raise rewards while the best time stays.
                    if (info.timeSec < savedInfo.timeSec)
                    {
                        savedInfo.timeSec = info.timeSec;
                    }
                }
            }
            else
            {
                RaceInfos[id].Add(info);
            }

            SaveRaceInfo();
        }
        

        private void InitRaceInfo()
        {
            string saveInfo = PlayerPrefs.GetString(RaceInfoKey, string.Empty);

            if (saveInfo == string.Empty)
            {
                return;
            }
                
            // Each line is one RaceInfoState as JSON; RemoveEmptyEntries drops the empty piece
            // after the trailing newline.
            string[] strings = saveInfo.Split(new[]{ "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strings.Length; i++)
            {
                RaceInfoState raceInfoState = JsonUtility.FromJson<RaceInfoState>(strings[i]);
                // A race id is registered even when its info array is null, so it appears in
                // RaceInfos with an empty list.
                if (!RaceInfos.ContainsKey(raceInfoState.raceId))
                {
                    RaceInfos.Add(raceInfoState.raceId, new List<RaceInfo>());
                }

                if (raceInfoState.info == null)
                {
                    continue;
                }

                foreach (RaceInfo raceInfo in raceInfoState.info)
                {
                    RaceInfos[raceInfoState.raceId].Add(new RaceInfo
                    {
                        goldReward = raceInfo.goldReward,
                        silverReward = raceInfo.silverReward,
                        timeSec = raceInfo.timeSec,
                        enumMode = raceInfo.enumMode,
                        place = raceInfo.place,
                    });
                }
            }
        }

        private void SaveRaceInfo()
        {
            string saveInfo = string.Empty;

            foreach (int id in RaceInfos.Keys)
            {
                RaceInfoState raceInfoState = new RaceInfoState
                {
                    raceId = id,
                    info = new RaceInfo[RaceInfos[id].Count]
                };

                for (var i = 0; i < RaceInfos[id].Count; i++)
                {
                    raceInfoState.info[i] = new RaceInfo
                    {
                        goldReward = RaceInfos[id][i].goldReward,
                        silverReward = RaceInfos[id][i].silverReward,
                        timeSec = RaceInfos[id][i].timeSec,
                        enumMode = RaceInfos[id][i].enumMode,
                        place = RaceInfos[id][i].place,
                    };
                }

                // Each race becomes one JSON object followed by a newline, the format InitRaceInfo
                // splits on.
                saveInfo += string.Format("{0}\n", JsonUtility.ToJson(raceInfoState));
            }

            PlayerPrefs.SetString(RaceInfoKey, saveInfo);
        }
    }
}
