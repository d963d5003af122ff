/*
 * Asset describing one race mode: its number, name, EnumMode value and short and long description
 * text.
 */
using UI.Levels;
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Map Mode", menuName = "Map Mode")]
    public class MapMode : ScriptableObject
    {
        public int Number;
        public string Name;
        public EnumMode EnumMode;
        public string Description;
        public string BigDescription;
    }
}
