/*
 * Colors the play and pause buttons red while time is stopped and white otherwise, and restarts a
 * root object when play is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class PlayPauseUI : MonoBehaviour
    {
        public Button PlayBtn;
        public Button PauseBtn;

        public GameObject RootGO;

        void Start()
        {
            PlayBtn.onClick.AddListener(Play);
            PauseBtn.onClick.AddListener(PauseUnpause);
        }

        void Play()
        {
            // Turning RootGO off and on again runs OnDisable and then OnEnable on its components.
            RootGO.gameObject.SetActive(false);
            RootGO.gameObject.SetActive(true);
            UpdateButtonColors();
        }

        void PauseUnpause()
        {
            // Changes no state itself; the colors follow Time.timeScale at the moment of the
            // click.
            UpdateButtonColors();
        }

        bool IsPause()
        {
            return Time.timeScale <= 0.001f;
        }

        void UpdateButtonColors()
        {
            PlayBtn.image.color = IsPause() ? Color.red : Color.white;
            PauseBtn.image.color = IsPause() ? Color.red : Color.white;
        }
    }
}
