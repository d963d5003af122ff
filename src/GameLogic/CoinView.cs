/*
 * A coin that exists only in Rodeo mode; when a Boat touches it before game over, it raises
 * PlayerEventManager.CollectCoin and hides itself.
 */
using EventOwn;
using Helpers;
using TestScene;
using UI.Levels;
using UnityEngine;

namespace GameLogic
{
    public class CoinView : MonoBehaviour
    {
        private void OnEnable()
        {
            transform.SetGlobalScale(Vector3.one);
            
            // In any other mode the coin switches itself off as soon as it is enabled.
            gameObject.SetActive(MapsHelper.Instance.CurrentMode.EnumMode == EnumMode.Rodeo);
        }

        private void OnTriggerEnter(Collider other)
        {
            if(GameManager.IsGameOver) return;
            if (!other.CompareTag("Boat")) return;
            PlayerEventManager.Instance.CollectCoin?.Invoke();
            
            gameObject.SetActive(false);
        }
    }
}
