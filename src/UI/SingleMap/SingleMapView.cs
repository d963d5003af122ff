/*
 * Fills the map detail screen each time it is enabled, using MapsHelper's current map and mode,
 * builds the leaderboard and wires the play button. The play handler checks energy before loading
 * the level and shows the add-energy dialog instead when there is too little.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.SingleMap
{
    public class SingleMapView : MonoBehaviour
    {
        [SerializeField] private Image _mapPreview;
        [SerializeField] private Text _mapTitle;
        [SerializeField] private Text _mapDescription;
        [SerializeField] private Text _modeTitle;
        [SerializeField] private Text _modeDescription;
        [SerializeField] private Text _modeMaxTime;
        [SerializeField] private LeadBoardView _boardView;

        [SerializeField] private Button _playGameBtn;

        private void OnEnable()
        {
            var map = Helpers.MapsHelper.Instance.CurrentMap;
            _mapPreview.sprite = map.InventorySprite;
            _mapTitle.text = map.Name;
            _mapDescription.text = map.Info;
            var mode = Helpers.MapsHelper.Instance.CurrentMode;
            // The title is the localised goal label followed by the localised mode name.
            _modeTitle.text = string.Format("{0} {1}", Localization.LocalizationHelper.Instance.GetLocalStr("goal_key"),
                Localization.LocalizationHelper.Instance.GetLocalStr(mode.MapMode.Name));
            _modeDescription.text = mode.MapMode.BigDescription;
            // The max time comes from the last price place; PricePlaces must not be empty or this
            // throws.
            var maxTime = mode.PricePlaces[mode.PricePlaces.Count - 1].MaxTimeSec;
            // Rodeo shows no max time.
            if (Helpers.MapsHelper.Instance.CurrentMode.EnumMode != Levels.EnumMode.Rodeo)
            {
                _modeMaxTime.text = string.Format("{0} {1}",
                    Localization.LocalizationHelper.Instance.GetLocalStr("max_time_key"),
                    Helpers.Converter.TimeToString(maxTime));
            }
            else
            {
                _modeMaxTime.text = string.Empty;
            }
            _boardView.InitLeadBoardView(mode.PricePlaces);
            // Listeners are cleared first because OnEnable runs on each show, and AddListener
            // would otherwise stack handlers.
            _playGameBtn.onClick.RemoveAllListeners();
            // The handler captures mode as it was read at this enable, so later changes to
            // CurrentMode are not seen until the next enable.
            _playGameBtn.onClick.AddListener(() =>
            {
                int energyCount;
                // LongRace and Rodeo need 20 energy; every other mode needs 10.
                if (mode.EnumMode == Levels.EnumMode.LongRace || mode.EnumMode == Levels.EnumMode.Rodeo)
                {
                    energyCount = Helpers.EnergyHelper.FullRaceEnergyCost;
                }
                else
                {
                    energyCount = Helpers.EnergyHelper.CuttedRaceEnergyCost;
                }
                if (Helpers.EnergyHelper.GetCurrentEnergy() < energyCount)
                {
                    Dialogs.AddMoreEnergyView.Instance.ShowDialog();
                    return;
                }
                // The loading screen is shown before the asynchronous level load starts.
                Menu.MenuNavigator.Instance.ClickShowLoad();
                Helpers.SceneHelper.LoadGameLevelAsync();
            });
        }
    }
}
