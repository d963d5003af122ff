/*
 * Shows the goldfish only in Rodeo, and when a Boat-tagged collider enters its trigger during a
 * race, raises the catch event and hides the fish.
 */
using EventOwn;
using Helpers;
using TestScene;
using UI.Levels;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// The Rodeo goldfish: the player's boat catches it once.
    /// </summary>
    public class Goldfish : MonoBehaviour
    {
        private void OnEnable()
        {
            gameObject.SetActive(MapsHelper.Instance.CurrentMode.EnumMode == EnumMode.Rodeo);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (GameManager.IsGameOver || !other.CompareTag("Boat")) return;
            PlayerEventManager.Instance.OnCatchGoldfish?.Invoke();
            // Hiding the fish stops further triggers, so one enable gives at most one catch.
            gameObject.SetActive(false);
        }
    }
}
