/*
 * Holds the runtime oar catalog built from Oar assets, tracks which oar is selected and which are
 * bought, and persists both through DataBaseHelper. Awake publishes the instance; Start then
 * builds OarList, selects the saved current oar and applies the saved purchase state, in that
 * order. Buying and selecting update the in-memory OarSet objects and save at once. LoadOarAsync
 * asks AssetBundleManager to load an oar bundle.
 */
using Assets.SimpleAndroidNotifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Serialized;
using System;
using System.Collections.Generic;
using System.Linq;
using ScriptableObjects;
using Services;
using UI;
using UnityEngine;
using UnityEngine.Networking;
using static Helpers.DataBaseHelper;

namespace Helpers
{
    public class OarsHelper : MonoBehaviour
    {
        public List<OarSet> OarList { get; } = new List<OarSet>();
        public OarSet CurrentOar { get; private set; }

        public static OarsHelper Instance { get; private set; }

        [SerializeField]
        private List<Oar> _oars;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            InitOars();

            int currentOarId = DataBaseHelper.GetCurrentOarId();
            InitCurrentOar(currentOarId);
            InitBoughtOar();
        }

        private void InitOars()
        {
            foreach (Oar oar in _oars)
            {
                // Each asset is copied into a new OarSet, so prices and flags changed at runtime
                // stay off the asset; Name takes NameKey and Type takes Description.
                OarList.Add(new OarSet
                {
                    Id = oar.Id,
                    Name = oar.NameKey,
                    AssetBundleName = oar.AssetBundleName,
                    SilverPrice = oar.SilverPrice,
                    GoldPrice = oar.GoldPrice,
                    Speed = oar.Speed,
                    Prefab = oar.Prefab,
                    InventorySprite = oar.InventorySprite,
                    IsBought = oar.IsBought,
                    IsSelected = oar.IsSelected,
                    Type = oar.Description,
                    IsTwoSide = oar.IsTwoSide
                });
            }

            // Gold prices 50, 0, 20 end up in the order 0, 20, 50; the order uses the asset
            // prices, before saved purchases zero them.
            OarList.Sort((x, y) => x.GoldPrice.CompareTo(y.GoldPrice));
        }

        public void InitCurrentOar(int oarId)
        {
            // Single requires exactly one oar with this id and throws otherwise; this sets the
            // flag but does not clear it on other oars.
            CurrentOar = OarList.Single(x => x.Id == oarId);
            CurrentOar.IsSelected = true;
        }

        public void UpdateCurrentOar(int oarId)
        {
            DataBaseHelper.Instance.SaveCurrentOar(oarId);

            InitCurrentOar(oarId);

            // Reference comparison leaves IsSelected true only on the new current oar.
            OarList.ForEach(x =>
            {
                x.IsSelected = x == CurrentOar;
            });
        }

        public OarSet OnBuyOar(int oarId)
        {
            var oar = OarList.Find(oarSet => oarSet.Id == oarId);

            // The whole list is saved, not only this oar.
            oar.IsBought = true;
            oar.SilverPrice = 0;
            oar.GoldPrice = 0;

            DataBaseHelper.Instance.SaveBoughtOar(OarList);

            return oar;
        }

        public void InitBoughtOar()
        {
            var boughtOarSave = GetBoughtOarKey();
            if (boughtOarSave == string.Empty)
            {
                OarList.ForEach(x => x.IsBought = false);

                // With no saved purchases the first three oars after sorting, the three cheapest
                // in gold, start as bought; OarList needs at least three entries here.
                for (int i = 0; i < 3; i++)
                {
                    OarList[i].IsBought = true;
                }

                if (CurrentOar == null)
                {
                    CurrentOar = OarList[0];
                }

                return;
            }

            // The save holds one JSON SavedItem per line; every listed oar gets zero prices
            // whatever its isBought value.
            string[] strs = boughtOarSave.Split(new[]{ "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strs.Length; i++)
            {
                SavedItem savedItem = JsonUtility.FromJson<SavedItem>(strs[i]);
                OarSet oarSet = OarList.Single(x => x.Id == savedItem.id);
                oarSet.IsBought = savedItem.isBought;
                oarSet.GoldPrice = 0;
                oarSet.SilverPrice = 0;
            }
        }

        public void LoadOarAsync(string assetBundleName = "")
        {
            // An explicit bundle name wins; with an empty name the current oar's bundle loads only
            // if it has one, otherwise nothing happens.
            if (!string.IsNullOrEmpty(assetBundleName))
            {
                AssetBundleManager.Instance.UploadAssetBundle(assetBundleName, GameItemType.Oar);
            }
            else if(CurrentOar.HasAssetBundle())
            {
                AssetBundleManager.Instance.UploadAssetBundle(CurrentOar.AssetBundleName, GameItemType.Oar);
            }
        }
    }
}
