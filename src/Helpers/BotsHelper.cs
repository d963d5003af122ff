using System;
using System.Collections.Generic;
using UI.Levels;
using UnityEngine;

namespace Helpers
{
    /// <summary>
    /// Picks the bots' equipment from the current map: x is the boat's index in BoatList, y the
    /// oar's index in OarList.
    /// </summary>
    public class BotsHelper : MonoBehaviour
    {
        public static BotsHelper Instance { get; private set; }

        public List<Vector2Int> BotsEquipment { get; } = new List<Vector2Int>();
        public int BotsCount { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Entry i pairs the map's i-th equipment boat and oar. The one-route modes take one bot,
        /// the others two, never more than the entries.
        /// </summary>
        public void Init()
        {
            BotsEquipment.Clear();
            var equipment = MapsHelper.Instance.CurrentMap.BotEquipments;
            var count = equipment == null ? 0 : Math.Min(equipment.Boats.Count, equipment.Oars.Count);
            for (var i = 0; i < count; i++)
            {
                var boatId = equipment.Boats[i].Id;
                var oarId = equipment.Oars[i].Id;
                BotsEquipment.Add(new Vector2Int(BoatsHelper.Instance.BoatList.FindIndex(x => x.Id == boatId),
                    OarsHelper.Instance.OarList.FindIndex(x => x.Id == oarId)));
            }

            var mode = MapsHelper.Instance.CurrentMode.EnumMode;
            var botsCount = mode == EnumMode.Rodeo || mode == EnumMode.ParallelSprint || mode == EnumMode.Qualification ? 1 : 2;
            BotsCount = Math.Min(botsCount, BotsEquipment.Count);
        }
    }
}
