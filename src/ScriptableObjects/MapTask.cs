/*
 * Asset for one mode's task on a map: the EnumMode, its PricePlace list, an integer time in
 * seconds and progress flags.
 */
using System.Collections.Generic;
using UI.Levels;
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Map Task", menuName = "Map Task")]
    public class MapTask : ScriptableObject
    {
        public EnumMode EnumMode;
        public List<PricePlace> Places;
        public int TimeSec;
        public bool IsCompleted;
        public bool IsOpened;
    }
}
