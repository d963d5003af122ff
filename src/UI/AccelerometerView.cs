using Helpers;
using Static;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Accelerometer calibration: the present tilt becomes the zero InputHelper reads.
    /// </summary>
    public class AccelerometerView : MonoBehaviour
    {
        public static AccelerometerView Instance { get; private set; }

        [SerializeField] private GameObject _content;
        [SerializeField] private Button _calibrateBtn;
        [SerializeField] private Button _closeBtn;
        [SerializeField] private GameObject _settingsContent;

        private void Awake()
        {
            Instance = this;
            _calibrateBtn.onClick.AddListener(OnClickCalibrate);
            _closeBtn.onClick.AddListener(OnClickClose);
        }

        public void ShowContent()
        {
            _content.SetActive(true);
        }

        /// <summary>
        /// InputHelper adds AccZero to the rounded z, so the negated rounded z reads as zero.
        /// </summary>
        private void OnClickCalibrate()
        {
            var settings = Data.Instance.Settings;
            settings.AccZero = -(float) System.Math.Round(Input.acceleration.z, 2);
            DataBaseHelper.Instance.SaveSettings(settings);
        }

        private void OnClickClose()
        {
            _content.SetActive(false);
            // The navigator exists only in the menu scene; in a race the settings content shows again.
            if (MenuNavigator.Instance != null)
            {
                MenuNavigator.Instance.goBackDelegate();
            }
            else
            {
                _settingsContent.SetActive(true);
            }
        }
    }
}
