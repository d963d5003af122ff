/*
 * When a collider tagged Boat enters, hands this zone's power level to GameManager.SetAudioSource,
 * then switches itself off.
 */
using TestScene;
using UnityEngine;

namespace Ambient
{
    public class WaterSoundTrigger : MonoBehaviour
    {
        public enum WaterSoundPower
        {
            little,
            middle,
            high
        }

        public WaterSoundPower waterSoundPower;
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Boat")
            {
                GameManager.Instance.SetAudioSource(waterSoundPower);
                // Disabling the object means the zone fires only once.
                gameObject.SetActive(false);
            }
        }
    }
}
