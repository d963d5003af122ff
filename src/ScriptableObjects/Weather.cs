/*
 * Asset pairing a WeatherType with a Vector2 named Percents.
 */
using Serialized;
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Weather", menuName = "Weather")]
    public class Weather : ScriptableObject
    {
        public Vector2 Percents;
        public WeatherType WeatherType;
    }
}
