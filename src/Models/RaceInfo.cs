/*
 * Serializable race result records; RaceInfoState groups one race's results under its id, stored
 * by RaceInfoHelper as one JSON line.
 */
using System;
using UI.Levels;

namespace Models
{

    [Serializable]
    public class RaceInfo
    {
        public EnumMode enumMode;
        public Enums.RacePlace place;
        public int goldReward;
        public int silverReward;
        public float timeSec;
    }

    [Serializable]
    public class RaceInfoState
    {
        public int raceId;
        public RaceInfo[] info;
    }
}
