/*
 * Copies the configured Boat assets into BoatSet entries sorted by gold price, then marks the
 * saved current boat as selected and applies the saved purchases. Start runs these three steps in
 * order, so BoatList is empty and CurrentBoat null until then. UpdateCurrentBoat and OnBuyBoat
 * change selection and purchases and write them through DataBaseHelper, and LoadBoatAsync asks
 * AssetBundleManager for a boat's bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScriptableObjects;
using Serialized;
using Services;
using UnityEngine;

namespace Helpers
{
    /// <summary>
    /// Builds the boat catalogue from the configured assets, then applies the saved selection and
    /// purchases.
    /// </summary>
    public class BoatsHelper : MonoBehaviour
    {
        public List<BoatSet> BoatList { get; } = new List<BoatSet>();
        public BoatSet CurrentBoat { get; private set; }

        public static BoatsHelper Instance { get; private set; }

        [SerializeField]
        private List<Boat> _boats;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // InitBoats must run first, since the next two steps look boats up by id in BoatList
            // and Single would throw on an empty list.
            InitBoats();
            InitCurrentBoat(DataBaseHelper.GetCurrentBoatId());
            InitBoughtBoat();
        }

        private void InitBoats()
        {
            foreach (Boat boat in _boats)
            {
                // Later purchase and selection changes write to this BoatSet, so the Boat asset's
                // fields keep their configured values.
                BoatList.Add(new BoatSet
                {
                    Id = boat.Id,
                    Name = boat.NameKey,
                    AssetBundleName = boat.AssetBundleName,
                    SilverPrice = boat.SilverPrice,
                    GoldPrice = boat.GoldPrice,
                    Speed = boat.Speed,
                    Maneuver = boat.Maneuver,
                    Resilience = boat.Resilience,
                    Prefab = boat.Prefab,
                    InventorySprite = boat.InventorySprite,
                    IsBought = boat.IsBought,
                    IsSelected = boat.IsSelected
                });
            }

            // Cheapest first, as the oars.
            BoatList.Sort((x, y) => x.GoldPrice.CompareTo(y.GoldPrice));
        }

        /// <summary>
        /// Throws if the id is missing from the list; only the current boat stays selected.
        /// </summary>
        private void InitCurrentBoat(int boatId)
        {
            CurrentBoat = BoatList.Single(x => x.Id == boatId);
            // E.g. with ids 1, 2, 3 and boatId 2, boat 2 ends selected and boats 1 and 3 are
            // cleared.
            BoatList.ForEach(x => x.IsSelected = x == CurrentBoat);
        }

        public void UpdateCurrentBoat(int boatId)
        {
            DataBaseHelper.Instance.SaveCurrentBoat(boatId);
            InitCurrentBoat(boatId);
        }

        public BoatSet OnBuyBoat(int boatId)
        {
            var boat = BoatList.Find(boatSet => boatSet.Id == boatId);

            boat.IsBought = true;
            boat.SilverPrice = 0;
            boat.GoldPrice = 0;

            DataBaseHelper.Instance.SaveBoughtBoat(BoatList);

            return boat;
        }

        /// <summary>
        /// With no save the assets' own IsBought flags stand.
        /// </summary>
        private void InitBoughtBoat()
        {
            var boughtBoatSave = DataBaseHelper.GetBoughtBoatKey();
            // The save holds one JSON SavedItem per line; RemoveEmptyEntries drops blank pieces
            // such as the one after a trailing newline.
            string[] strs = boughtBoatSave.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var str in strs)
            {
                SavedItem savedItem = JsonUtility.FromJson<SavedItem>(str);
                // Single throws if a saved id matches no boat or more than one.
                BoatSet boatSet = BoatList.Single(x => x.Id == savedItem.id);
                boatSet.IsBought = savedItem.isBought;
                // Any boat listed in the save gets both prices zeroed, whatever its saved isBought
                // value.
                boatSet.GoldPrice = 0;
                boatSet.SilverPrice = 0;
            }
        }

        /// <summary>
        /// A bundle name passed in takes priority; otherwise the current boat's bundle, if it has one.
        /// </summary>
        public void LoadBoatAsync(string assetBundleName = "")
        {
            // E.g. LoadBoatAsync("x") requests bundle x even if the current boat has none; with no
            // argument and a boat without a bundle, nothing is requested.
            if (!string.IsNullOrEmpty(assetBundleName))
            {
                AssetBundleManager.Instance.UploadAssetBundle(assetBundleName, GameItemType.Boat);
            }
            else if (CurrentBoat.HasAssetBundle())
            {
                AssetBundleManager.Instance.UploadAssetBundle(CurrentBoat.AssetBundleName, GameItemType.Boat);
            }
        }
    }
}
