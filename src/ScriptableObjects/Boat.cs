/*
 * Asset created from the "Boat" menu entry, holding one boat's id, name key, bundle name, prices,
 * Speed, Maneuver and Resilience values, prefab and default flags.
 */
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Boat", menuName = "Boat")]
    public class Boat : ScriptableObject
    {
        public int Id;
        public string NameKey;
        public string AssetBundleName;
        public Sprite InventorySprite;
        public int GoldPrice;
        public int SilverPrice;
        public float Speed;
        public float Maneuver;
        public float Resilience;
        public GameObject Prefab;
        public bool IsSelected;
        public bool IsBought;
    }
}
