/*
 * Counts how long the player has been capsized and raises the warning step by step. The capsize
 * event from PlayerEventManager starts or stops the count and clears the screen. Update then shows
 * a warning text, adds a flashing red overlay from 8 seconds and a countdown from 20 seconds, and
 * raises showGameOver at 30 seconds. A game over raised anywhere else also stops the count.
 */
using EventOwn;
using Serialized;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RedScreen : MonoBehaviour
    {
        public GameObject redScreen;
        public Text countDownTxt;
        [SerializeField] private Text _warningTxt;
    
        private Image _imageRedScreen;
        
        private float _timer;
        private float _timerFlashing;
        /// <summary>
        /// Seconds under water before the run ends; the countdown text counts down to this value.
        /// </summary>
        private const float TimeDoCoupDie = 30.0f;
        private bool _isCoup;
        
        /// <summary>
        /// Direction of the alpha change, -1 or +1; it starts at -1, so the overlay fades first.
        /// </summary>
        private int _iRedScreen = -1; 
        private EventManager.EventWrapper _playerCoupEvent;
        private EventManager.EventWrapper _gameOverEvent;

        protected void OnEnable()
        {
            // The handler is removed in OnDisable, so a disabled screen ignores capsize changes.
            PlayerEventManager.Instance.SetPlayerCoup += CoupListener;
        }

        protected void OnDisable()
        {
            PlayerEventManager.Instance.SetPlayerCoup -= CoupListener;
        }
        // Use this for initialization
        void Start()
        {
            _isCoup = false;
            _timer = 0.0f;
            redScreen.SetActive(false);
            _imageRedScreen = redScreen.GetComponent<Image>();
            Helpers.RaceInfoHelper.Instance.showGameOver += (a) =>
            {
                _isCoup = false;
            };
        }

        private void CoupListener(bool isCoup)
        {
            // A capsize and a recovery both reset the timer and hide the overlay and countdown, so
            // each new capsize starts counting from 0.
            _isCoup = isCoup;
            _timer = 0.0f;
            redScreen.SetActive(false);
            countDownTxt.gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            UnderWaterTimer();
        }

        private void UnderWaterTimer()
        {
            if (!_isCoup)
            {
                _warningTxt.gameObject.SetActive(false);
                return;
            }
            _warningTxt.gameObject.SetActive(true);
            _timer += Time.deltaTime;
            if (_timer >= 8.0f)
            {
                Flashing();
                redScreen.SetActive(true);
            }
            if (_timer >= 20.0f)
            {
                countDownTxt.gameObject.SetActive(true);
                // The countdown is 30 minus the rounded timer: at 21.4 seconds it shows 9, and at
                // 29.6 seconds it shows 0.
                countDownTxt.text = (TimeDoCoupDie - Mathf.RoundToInt(_timer)).ToString();
            }
            if(_timer >= TimeDoCoupDie)
            {
                countDownTxt.gameObject.SetActive(false);
                // The flag is cleared before the event is raised, which stops further counting, so
                // the game over is raised once per capsize.
                _isCoup = false;
                Helpers.RaceInfoHelper.Instance.showGameOver?.Invoke(new GameOverInfo(false, GameOverType.Finish));
            }
        }
        void Flashing()
        {
            // Alpha moves by 0.012 per frame, not per second, and the direction flips after each
            // full second of flashing time.
            _timerFlashing += Time.deltaTime;

            float speed = 0.012f;
            if (_timerFlashing >= 1.0f)
            {
                _iRedScreen *= -1;
                _timerFlashing = 0.0f;
            }
            _imageRedScreen.color = new Color(_imageRedScreen.color.r, _imageRedScreen.color.g, _imageRedScreen.color.b, _imageRedScreen.color.a + speed * _iRedScreen);
        }
    }
}
