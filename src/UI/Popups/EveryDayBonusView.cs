/*
 * Runs the daily bonus popup. It plays a celebration sound when the menu switches to the
 * EveryDayBonus panel. Its button pays the bonus gold and silver, plays a reward sound and goes
 * back to the main menu.
 */
using EventOwn;
using Serialized;
using static Helpers.AudioHelper;
using UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups
{
    public class EveryDayBonusView : MonoBehaviour
    {
        [SerializeField] private Button _giveBonusBtn;

        private void Start()
        {
          // Instance in these calls means AudioHelper.Instance, through the static using.
          MenuNavigator.Instance.OnSetActivePanel += state =>
          {
              if(state == Enums.MenuState.EveryDayBonus)
                  Instance.PlayCelebraionSound();
          };
            
          _giveBonusBtn.onClick.AddListener(() =>
          {
              Static.Data.Instance.AddGoldMoney(Helpers.EveryDayBonus.BonusGold);
              Static.Data.Instance.AddSilverMoney(Helpers.EveryDayBonus.BonusSilver);
              Instance.PlayRevardSound();
              
              MenuNavigator.Instance.OnClickShowMenu();
          });

        }
    }
}
