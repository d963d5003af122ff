/*
 * BaseItemSet carries the fields shared by shop items; BoatSet adds boat stats, prefab and
 * selection.
 */
using System;
using UnityEngine;

namespace Serialized
{
    [Serializable]
    public class BaseItemSet
    {
        public string Name;
        public int Id;
        public string AssetBundleName;
        public Sprite InventorySprite;
        public int GoldPrice;
        public int SilverPrice;

        public bool IsBought;

        /// <summary>
        /// True for any non-empty bundle name; a null AssetBundleName throws NullReferenceException
        /// here.
        /// </summary>
        public bool HasAssetBundle()
        {
            return AssetBundleName.Length > 0;
        }
    }

    [Serializable]
    public class BoatSet : BaseItemSet
    {
        public float Speed;
        public float Maneuver;
        public float Resilience;
        public GameObject Prefab;
        public bool IsSelected;
    }
}
