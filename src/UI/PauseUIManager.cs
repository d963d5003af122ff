/*
 * Switches a game screen between running and paused. The pause button tells GameManager to pause,
 * shows every EnableOnPause object, hides every DisableOnPause object and swaps itself for the
 * resume button; resume undoes each of these steps.
 */
using System.Collections.Generic;
using TestScene;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class PauseUIManager : MonoBehaviour
    {
        public Button PauseButton;
        public Button ResumeButton;

        public List<GameObject> EnableOnPause;
        public List<GameObject> DisableOnPause;

        void Start()
        {
            PauseButton.onClick.AddListener(OnPauseButton);
            ResumeButton.onClick.AddListener(OnResumeButton);
        }

        void OnPauseButton()
        {
            // GameManager is told first and the lists are toggled after; pause and resume set the
            // two lists to opposite states.
            GameManager.Instance.SetPause(true);
            EnableOnPause.ForEach(x => x.SetActive(true));
            DisableOnPause.ForEach(x => x.SetActive(false));
            
            ResumeButton.gameObject.SetActive(true);
            PauseButton.gameObject.SetActive(false);
        }

        void OnResumeButton()
        {
            GameManager.Instance.SetPause(false);
            EnableOnPause.ForEach(x => x.SetActive(false));
            DisableOnPause.ForEach(x => x.SetActive(true));
            
            ResumeButton.gameObject.SetActive(false);
            PauseButton.gameObject.SetActive(true);
        }
    }
}
