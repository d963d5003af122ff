/*
 * Finish-line trigger. A Boat crossing it reports game over as a win when the race time is at most
 * the win time, then switches to FinishCamera aimed at the player. A Bot crossing it fires
 * BOT_FINISHED. Nothing happens once GameManager.IsGameOver is set.
 */
using EventOwn;
using Helpers;
using Serialized;
using TestScene;
using UI.GameLevel;
using UnityEngine;

namespace GameLogic
{
    public class Finish : MonoBehaviour
    {
        public FinishCamera FinishCamera;

        private void Awake()
        {
            // The finish camera starts hidden and is shown only from FollowPlayer.
            if (FinishCamera.gameObject.activeSelf)
            {
                FinishCamera.gameObject.SetActive(false);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if(GameManager.IsGameOver) return;
            if (other.CompareTag("Boat"))
            {
                OnPlayerFinish();
            }
            if(other.CompareTag("Bot"))
            {
                OnBotFinish();
            }
        }

        private void OnBotFinish()
        {
            EventManager.Instance.FireEvent(EventManager.BotFinished);
        }

        private void OnPlayerFinish()
        {
            var v = RaceInfoView.GetRaceValues();
            
            // RaceTime 58 with WinTime 60 counts as a win, and so does a tie; RaceTime 61 is a
            // loss.
            RaceInfoHelper.Instance.showGameOver?.Invoke(new GameOverInfo(v.RaceTime <= v.WinTime, GameOverType.Finish));
            FollowPlayer();
        }

        private void FollowPlayer()
        {
            PlayerEventManager.Instance.SetOnPlayerCamera.Invoke(new ChangeCameraInfo(ChangeCameraInfo.CameraType.Finish, true));

            // The player is looked up by tag instead of taken from the entering collider, so this
            // uses whichever active object FindGameObjectWithTag returns for Boat.
            var player = GameObject.FindGameObjectWithTag("Boat").transform;
            FinishCamera.SetUpPlayer(player);
            FinishCamera.gameObject.SetActive(true);
            // Recorded after the camera is activated, so the finish camera is already live when it
            // becomes the current camera.
            ChangeCameraInfo.SetCurrentCamera(ChangeCameraInfo.CameraType.Finish);
        }
    }
}
