/*
 * Serializable map progress types: MapState holds a map's id, purchase and completion flags and
 * its modes, MapModeState a mode's time and places, and PricePlaceState one place's completion and
 * best time.
 */
using System;
using System.Collections.Generic;
using Helpers;
using UnityEngine;

namespace Serialized
{
    [Serializable]
    public class MapState
    {
        public int Id;
        public bool IsBought;
        public bool IsCompleted;
        public List<MapModeState> MapModeComplete;
    }

    [Serializable]
    public class MapModeState
    {
        public UI.Levels.EnumMode EnumMode;
        public float TimeSec;
        public List<PricePlaceState> PricePlaces;
        public bool IsCompleted;
        public bool IsOpened;
    }

    [Serializable]
    public class PricePlaceState
    {
        public Enums.RacePlace Place;
        public bool IsCompleted;
        public float BestWinTime;
    }
}
