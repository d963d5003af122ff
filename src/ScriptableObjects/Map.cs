/*
 * Asset defining one map: scene and bundle names, level number, prices, completion and purchase
 * flags, per-mode tasks, weather options and bot equipment. Its fields parallel Serialized.MapSet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Map", menuName = "Map")]
    public class Map : ScriptableObject
    {
        public string NameKey;
        public int Id;
        public Sprite InventorySprite;
        public string SceneName;
        public string AssetBundleName;
        public int LevelNumber;
        public string Info;
        public int GoldPrice;
        public int SilverPrice;
        public bool IsCompleted;
        public bool IsBought;
        public List<MapTask> MapTasks;
        public List<Weather> Weather;
        public BotEquipmentList BotEquipments;
    }
}
