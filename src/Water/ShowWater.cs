/*
 * Toggles groups of water objects as boats leave this trigger. Water in the show list is enabled
 * and records the boat. Water in the hide list drops the boat and is disabled only once no volume
 * in that group still holds any boat. InitWater caches the WaterWaves, WaterVolume and BoxCollider
 * components of both lists once, from Start or InitShowWater, whichever runs first, and disables
 * the show group at that point. OnTriggerExit runs show before hide for objects tagged Boat or
 * Bot.
 */
using System.Collections.Generic;
using Water_Buoyancy.Scripts;
using WaterBuoyancy;
using UnityEngine;


namespace Water
{
	public class ShowWater : MonoBehaviour
	{
		public List<GameObject> waterToShow = new List<GameObject>();

		private List<WaterFX> _waterFX_ToShow = new List<WaterFX>();
		private List<WaterWaves> _waterWaves_ToShow = new List<WaterWaves>();
		public List<WaterVolume> _waterVolume_ToShow = new List<WaterVolume>();
		private List<BoxCollider> _waterBoxCollider_ToShow = new List<BoxCollider>();

		public List<GameObject> waterToHide = new List<GameObject>();

		private List<WaterFX> _waterFX_ToHide = new List<WaterFX>();
		private List<WaterWaves> _waterWaves_ToHide = new List<WaterWaves>();
		public List<WaterVolume> _waterVolume_ToHide = new List<WaterVolume>();
		private List<BoxCollider> _waterBoxCollider_ToHide = new List<BoxCollider>();


		/// <summary>
		/// Guards InitWater so the component lists are filled once; a second call would append
		/// duplicate entries.
		/// </summary>
		private bool isInit;




		private void Start()
		{
			if (!isInit)
			{
				InitWater();
				isInit = true;
			}
		}

		/// <summary>
		/// May run before Start, so it initializes on demand, then registers each given boat on the
		/// show-group volumes.
		/// </summary>
		public void InitShowWater(params GameObject[] boats)
		{
			if (!isInit)
			{
				InitWater();
				isInit = true;
			}

			foreach (var boat in boats)
			{
				_ShowWater(boat);
			}
		}

		private void InitWater()
		{
			boxCollider = GetComponent<BoxCollider>();
			if (waterToShow.Count != 0)
			{
				waterToShow.ForEach(x =>
				{
					//Waves
					if (x.GetComponent<WaterWaves>() != null)
						_waterWaves_ToShow.Add(x.GetComponent<WaterWaves>());
					//Volume
					if (x.GetComponent<WaterVolume>() != null)
						_waterVolume_ToShow.Add(x.GetComponent<WaterVolume>());
					//BoxCollider
					if (x.GetComponent<BoxCollider>() != null)
						_waterBoxCollider_ToShow.Add(x.GetComponent<BoxCollider>());
				});

				// The show group starts disabled until _ShowWater turns it on.
				_waterVolume_ToShow.ForEach(x => { x.enabled = false; });
				_waterWaves_ToShow.ForEach(x => { x.enabled = false; });
				_waterBoxCollider_ToShow.ForEach(x => { x.enabled = false; });
			}

			if (waterToHide.Count != 0)
			{
				waterToHide.ForEach(x =>
				{
					//Waves
					if (x.GetComponent<WaterWaves>() != null)
						_waterWaves_ToHide.Add(x.GetComponent<WaterWaves>());
					//Volume
					if (x.GetComponent<WaterVolume>() != null)
						_waterVolume_ToHide.Add(x.GetComponent<WaterVolume>());
					//BoxCollider
					if (x.GetComponent<BoxCollider>() != null)
						_waterBoxCollider_ToHide.Add(x.GetComponent<BoxCollider>());
				});
			}
		}

		private BoxCollider boxCollider;

		public void OnTriggerExit(Collider col)
		{
			if (col.CompareTag("Boat") || col.CompareTag("Bot"))
			{
				_ShowWater(col.gameObject);
				_HideWater(col.gameObject);
			}
		}

		private void ChangeTrigger()
		{
			boxCollider.isTrigger = false;
		}

		private void _ShowWater(GameObject boat)
		{
			_waterFX_ToShow.ForEach(x => { x.enabled = true; });
			_waterVolume_ToShow.ForEach(x =>
			{
				x.enabled = true;
				// The Contains check keeps each boat listed once per volume.
				if (!x.BoatsOnWater.Contains(boat))
				{
					x.BoatsOnWater.Add(boat);
				}
			});
			_waterWaves_ToShow.ForEach(x => { x.enabled = true; });
			_waterBoxCollider_ToShow.ForEach(x => { x.enabled = true; });
		}

		private void _HideWater(GameObject boat)
		{
			// Sums the boats still on all hide-group volumes after this one is removed; for
			// example, volumes left holding 1 and 0 boats give 1, so the group stays enabled.
			var playerCount = 0;
			_waterVolume_ToHide.ForEach(x =>
			{
				try
				{
					x.BoatsOnWater.Remove(boat);
				}
				catch
				{
					print("DON`T PLAYER EXIST`S");
				}
				playerCount += x.BoatsOnWater.Count;
			});
			if (playerCount != 0)
				return;
			_waterFX_ToHide.ForEach(x => { x.enabled = false; });
			_waterVolume_ToHide.ForEach(x => { x.enabled = false; });
			_waterWaves_ToHide.ForEach(x => { x.enabled = false; });
			_waterBoxCollider_ToHide.ForEach(x => { x.enabled = false; });
			
			

		}

		/// <summary>
		/// Clears the caller's list and refills it with active FloatingObject components found
		/// under this object's parent.
		/// </summary>
		public void GetAllBuy(List<FloatingObject> list)
		{
			list.Clear();
			list.AddRange(transform.parent.GetComponentsInChildren<FloatingObject>());
		}
	
	}
}
