/*
 * Loads and saves the player's sound level and camera choice, and opens accelerometer calibration.
 * Awake shows the panel, copies the saved settings into the slider and toggle, and applies the
 * volume. OnEnable then adds the change handlers, which write each change back through
 * DataBaseHelper.SaveSettings. Depending on _inGame, the calibration button either opens the
 * in-game accelerometer view or asks MenuNavigator for the menu one.
 */
using EventOwn;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;
using Static;
using Helpers;

namespace UI
{
	public class SettingsUI : MonoBehaviour
    {
        public Slider soundSlider;
        public GameObject settingsPanel;
        [SerializeField] private bool _inGame;
        [SerializeField] private GameObject _content;
        [SerializeField] private Button _startCalibrationBtn;
        [SerializeField] private GameObject _restoreContent;

        public Toggle isFpTgl;
         [SerializeField] private bool isMainMenu;
        
        protected void Awake()
        {
            settingsPanel.SetActive(true);
            _startCalibrationBtn.onClick.AddListener(OnClickShowAccConfig);
            // The slider holds ten times the stored rate, so a SoundRate of 0.7 shows as 7. These
            // values are set before OnEnable adds the handlers, so loading them does not save them
            // again.
            soundSlider.value = Data.Instance.Settings.SoundRate*10;
            isFpTgl.isOn = Data.Instance.Settings.IsFirstPerson;
            AudioListener.volume = Data.Instance.Settings.SoundRate;
            
            if (isMainMenu)
            {
                // The restore content is shown only in the main menu, and only when it is
                // assigned.
                if(_restoreContent != null)
                    _restoreContent.SetActive(true);
            }
        }

        private void OnEnable()
        {
            soundSlider.onValueChanged.AddListener(OnChangeSliderValue);
            isFpTgl.onValueChanged.AddListener(OnChangeFirstPersonTongleValue);
        }
        
        private void OnDisable()
        {
            // Removing the same handlers here keeps repeated enables from stacking duplicate
            // listeners.
            soundSlider.onValueChanged.RemoveListener(OnChangeSliderValue);   
            isFpTgl.onValueChanged.RemoveListener(OnChangeFirstPersonTongleValue);
        }

        /// <summary>
        /// first person and follow camera toggle handler
        /// </summary>
        /// <param name="value"></param>
        private void OnChangeFirstPersonTongleValue(bool value)
        {
            // Saves the choice, then switches the camera right away in a race, where the camera
            // listens. First person is used when on, the follow camera when off.
            var settings = Data.Instance.Settings;
            // Assigning the value the toggle already has does not raise onValueChanged again.
            isFpTgl.isOn = value;
            settings.IsFirstPerson = isFpTgl.isOn;
            DataBaseHelper.Instance.SaveSettings(settings);
            PlayerEventManager.Instance.SetOnPlayerCamera?.Invoke(new ChangeCameraInfo(isFpTgl.isOn ? ChangeCameraInfo.CameraType.FirstPerson : ChangeCameraInfo.CameraType.ThirdPerson, false));
        }
        /// <summary>
        /// listener of changing slider
        /// </summary>
        /// <param name="value"></param>
        private void OnChangeSliderValue(float value)
        {
            var settings = Data.Instance.Settings;
            // Reads the slider rather than the argument and divides by ten, so 7 is stored as 0.7.
            settings.SoundRate = soundSlider.value*0.1f;
            DataBaseHelper.Instance.SaveSettings(settings);
            // The volume is read back from Data.Instance.Settings after saving.
            AudioListener.volume = Data.Instance.Settings.SoundRate;
        }
        /// <summary>
        /// calibrate button listener
        /// </summary>
        public void OnClickShowAccConfig()
        {
            if (_inGame)
            {
                // In a race the settings content is hidden and AccelerometerView is shown; outside
                // a race, MenuNavigator switches the panel instead.
                _content.SetActive(false);
                AccelerometerView.Instance.ShowContent();
            }
            else
            {
                MenuNavigator.Instance.OnClickShowAccelerometer();
            }
      
        }
    } 
}
