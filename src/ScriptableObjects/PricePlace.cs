/*
 * Asset for one finishing place: the place as both an Enums.RacePlace and an int, a MaxTimeSec, a
 * BuoysCount, gold and silver rewards and a completion flag.
 */
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Price Place", menuName = "Price Place")]
    public class PricePlace : ScriptableObject
    {
        public Enums.RacePlace Place;
        public int RacePlace;
        public float MaxTimeSec;
        public int BuoysCount;
        public int GoldReward;
        public int SilverReward;
        public bool IsCompleted;
    }
}
