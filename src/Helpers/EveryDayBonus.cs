/*
 * Waits three seconds, then opens the daily bonus screen when the given difference covers at least
 * one whole day.
 */
using System.Collections;
using UI.Menu;
using UnityEngine;

namespace Helpers
{
	public class EveryDayBonus : MonoBehaviour
	{
		public static EveryDayBonus Instance { get; private set; }

		public const int BonusSilver = 0;
		public const int BonusGold = 2;
		
		private void Awake()
		{
			Instance = this;
		}
		
		public IEnumerator InitEveryDayBonus(int difference)
		{
			yield return new WaitForSeconds(3f);
			// Integer division by the seconds in a day, so 90000 gives 1 and 86399 gives 0.
			var days = difference / 86400;
			if (days >= 1)
			{
				MenuNavigator.Instance.ClickShowEveryDayBonus();
			}
		}
	}
}
