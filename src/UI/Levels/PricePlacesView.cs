/*
 * Shows the best medal won in a mode. Completed price places set flags, then exactly one of the
 * none, bronze, silver and gold objects is activated, gold outranking silver and silver outranking
 * bronze.
 */
using Serialized;
using UnityEngine;

namespace UI.Levels
{
	public class PricePlacesView : MonoBehaviour
	{
		[SerializeField] private GameObject _none;
		[SerializeField] private GameObject _bronze;
		[SerializeField] private GameObject _silver;
		[SerializeField] private GameObject _gold;

		public void Init(MapModeComplete modeComplete)
		{
			bool hasGold = false, hasSilver = false, hasBronze = false;
			modeComplete.PricePlaces.ForEach(delegate (PricePlaceSet set)
			{
				// Places not yet completed count as not won; a completed place other than the
				// three medals throws.
				if (set.IsCompleted == false) return;
				switch (set.Place)
				{
					case Enums.RacePlace.Gold:
						hasGold = true;
						break;
					case Enums.RacePlace.Silver:
						hasSilver = true;
						break;
					case Enums.RacePlace.Bronze:
						hasBronze = true;
						break;
					default:
						throw new System.ArgumentOutOfRangeException();
				}
			});
			// Example: completed bronze and silver places set hasSilver and hasBronze, so only the
			// silver object is shown.
			if (hasGold)
			{
				_none.SetActive(false);
				_bronze.SetActive(false);
				_silver.SetActive(false);
				_gold.SetActive(true);
			}
			else if (hasSilver)
			{
				_none.SetActive(false);
				_bronze.SetActive(false);
				_silver.SetActive(true);
				_gold.SetActive(false);
			}
			else if (hasBronze)
			{
				_none.SetActive(false);
				_bronze.SetActive(true);
				_silver.SetActive(false);
				_gold.SetActive(false);
			}
			else
			{
				_none.SetActive(true);
				_bronze.SetActive(false);
				_silver.SetActive(false);
				_gold.SetActive(false);
			}
		}
	}
}
