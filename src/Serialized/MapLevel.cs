/*
 * Runtime map data: MapLevel wraps a list of MapSet, each a shop item with scene, level, per-mode
 * completion, weather and bot equipment. MapModeComplete keeps a mode's progress with its MapMode
 * asset, and PricePlaceSet holds one place's reward terms and progress.
 */
using System;
using System.Collections.Generic;
using ScriptableObjects;
using UI.Levels;
using UnityEngine;

namespace Serialized
{
    [Serializable]
    public class MapLevel
    {
        public List<MapSet> Maps;
    }

    [Serializable]
    public class MapSet : BaseItemSet
    {
        public string SceneName;
        public int LevelNumber;
        public string Info;
        public bool IsCompleted;
        public List<MapModeComplete> MapModeComplete;
        public List<Weather> Weather;
        public BotEquipmentList BotEquipments;
    }

    [Serializable]
    public class MapModeComplete
    {
        public EnumMode EnumMode;
        public float TimeSec;
        public List<PricePlaceSet> PricePlaces;
        public bool IsCompleted;
        public bool IsOpened;
        public MapMode MapMode;
    }

    [Serializable]
    public class PricePlaceSet
    {
        public Enums.RacePlace Place;
        public int RacePlace;
        /// <summary>
        /// WinTimeSec is the only field here that the PricePlace asset lacks.
        /// </summary>
        public float WinTimeSec;
        public float MaxTimeSec;
        public int BuoysCount;
        public int GoldReward;
        public int SilverReward;
        public bool IsCompleted;
    }
}
