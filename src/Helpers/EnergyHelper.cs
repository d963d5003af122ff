/*
 * Keeps an energy value in PlayerPrefs, capped at 100 and treated as full when nothing is saved
 * yet. InitEnergy credits energy for time spent away, waits two seconds, then starts a loop that
 * adds one point every 30 seconds. Every save is pushed to the energy panel when that panel
 * exists.
 */
using System.Collections;
using UI.TopPanel;
using UnityEngine;

namespace Helpers
{
	public class EnergyHelper : MonoBehaviour
	{
		public static EnergyHelper Instance { get; private set; }

		public const int MaxEnergy = 100;

		public const int CuttedRaceEnergyCost = 10;
		public const int FullRaceEnergyCost = 20;

		private const string EnergyKey = "ENERGY_KEY";
		private const float WaitPeriod = 30.0f;

		private float _timer;

		private void Awake()
		{
			Instance = this;
		}

		public IEnumerator InitEnergy(int difference)
		{
			// Whole 30-second periods elapsed while away, e.g. 95 seconds gives 3 points.
			var restoredEnergy = (int)(difference / WaitPeriod);
			if (restoredEnergy > 0)
			{
				var newEnergyValue = GetCurrentEnergy();
				// Offline points are added only below the cap, and the save below clamps the sum,
				// so 98 plus 5 is stored as 100.
				if (newEnergyValue < MaxEnergy)
				{
					newEnergyValue += restoredEnergy;
				}
				
				SaveCurrentEnergy(newEnergyValue > MaxEnergy ? MaxEnergy : newEnergyValue);
			}
			
			yield return new WaitForSeconds(2f);
			StartCoroutine(RestoreEnergy());
		}

		public static int GetCurrentEnergy()
		{
			return PlayerPrefs.GetInt(EnergyKey, MaxEnergy);
		}

		public void SaveCurrentEnergy(int energy)
		{
			if (energy > MaxEnergy)
			{
				energy = MaxEnergy;
			}
			PlayerPrefs.SetInt(EnergyKey, energy);
			if (EnergyPanelView.Instance != null)
			{
				EnergyPanelView.Instance.OnUpdateEnergy?.Invoke(energy);	
			}
		}

		private IEnumerator RestoreEnergy()
		{
			_timer = 0;
			do
			{
				// Unscaled time keeps the countdown running even when the time scale is zero.
				_timer += Time.unscaledDeltaTime;
				yield return null;
			} while (_timer < WaitPeriod);

			var energy = GetCurrentEnergy();
			if (energy < MaxEnergy)
			{
				SaveCurrentEnergy(++energy);
			}
			
			// Starts itself again so the next period begins.
			StartCoroutine(RestoreEnergy());
		}
	}
}
