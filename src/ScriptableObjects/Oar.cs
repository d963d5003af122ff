/*
 * Asset holding one oar's definition; OarsHelper copies each into an OarSet, mapping NameKey to
 * Name and Description to Type, and sorts by GoldPrice.
 */
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Oar", menuName = "Oar")]
    public class Oar : ScriptableObject
    {
        public int Id;
        public string NameKey;
        public string Description;
        public string AssetBundleName;
        public Sprite InventorySprite;
        public int GoldPrice;
        public int SilverPrice;
        public float Speed;
        public GameObject Prefab;
        public bool IsTwoSide;
        public bool IsSelected;
        public bool IsBought;
    }
}
