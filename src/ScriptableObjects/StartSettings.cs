/*
 * Asset holding two integers, StartGold and StartSilver.
 */
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Start Settings", menuName = "StartSettings")]
    public class StartSettings : ScriptableObject
    {
        public int StartGold;
        public int StartSilver;
    }
}
