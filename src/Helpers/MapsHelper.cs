/*
 * Builds the runtime list of maps from serialized map assets, restores the bought, completed and
 * opened flags saved in PlayerPrefs, and decides which maps unlock. Start runs the steps in the
 * order they need: InitMaps fills MapList sorted by Id, InitBoughtMap overlays the saved state
 * onto those entries, and InitMapAndModeAvailable unlocks maps and writes the result back. Buying
 * a map or passing a qualification saves at once, as one JSON object per map on its own line. The
 * Instance singleton also holds the current map and mode and the last level and map indices that
 * other code sets.
 */
using System;
using System.Collections.Generic;
using Services;
using Serialized;
using UI.Levels;
using UnityEngine;
using ScriptableObjects;

namespace Helpers
{
    public class MapsHelper : MonoBehaviour
    {
        /// <summary>
        /// Map assets assigned in the inspector; their order doesn't matter because MapList is
        /// sorted by Id after they are copied.
        /// </summary>
        [SerializeField]
        private List<Map> _maps;
        /// <summary>
        /// PlayerPrefs key for the newline-separated JSON of every map's progress state.
        /// </summary>
        private const string BoughtMapKey = "BOUGHT_MAP_KEY";
        /// <summary>
        /// Saved text that contains this substring is treated as the older format and is not read
        /// back.
        /// </summary>
        private const string OldDataSubstring = "mapModeOpened";

        public List<MapSet> MapList { get; } = new List<MapSet>();
        public MapSet CurrentMap { get; private set; }
        public MapModeComplete CurrentMode { get; private set; }
        /// <summary>
        /// Set in Awake, but MapList is only filled in this object's Start, so callers that run
        /// earlier see an empty list.
        /// </summary>
        public static MapsHelper Instance { get; private set; }
        public int LastLevelIndex { get; private set; }
        public int LastMapIndex { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // The order matters: saved state can only be applied once MapList exists, and the
            // unlock checks must see the restored completion flags.
            InitMaps();
            InitBoughtMap();
            InitMapAndModeAvailable();
        }

        public void UpdateLastLevel(int id)
        {
            LastLevelIndex = id;
        }

        public void UpdateLastMap(int id)
        {
            LastMapIndex = id;
        }

        public void SetCurrentMode(MapModeComplete modeComplete)
        {
            CurrentMode = modeComplete;
        }

        public void SetCurrentMap(MapSet mapSet)
        {
            CurrentMap = mapSet;
        }

        private void InitMaps()
        {
            foreach (var map in _maps)
            {
                // Each asset is copied into a fresh MapSet with new Weather and mode lists, so
                // runtime changes to flags, prices and lists never touch the asset fields.
                var tempMap = new MapSet
                {
                    Id = map.Id,
                    Name = map.NameKey,
                    SilverPrice = map.SilverPrice,
                    GoldPrice = map.GoldPrice,
                    InventorySprite = map.InventorySprite,
                    IsBought = map.IsBought,
                    Info = map.Info,
                    IsCompleted = map.IsCompleted,
                    LevelNumber = map.LevelNumber,
                    SceneName = map.SceneName,
                    AssetBundleName = map.AssetBundleName,
                    Weather = new List<Weather>(),
                    MapModeComplete = new List<MapModeComplete>(),
                    BotEquipments = map.BotEquipments
                };
                
                map.Weather.ForEach(weather =>
                {
                    tempMap.Weather.Add(weather);
                });

                map.MapTasks.ForEach(task =>
                {
                    var tempMapMode = new MapModeComplete
                    {
                        EnumMode = task.EnumMode,
                        IsCompleted = task.IsCompleted,
                        IsOpened = task.IsOpened,
                        TimeSec = task.TimeSec,
                        PricePlaces = new List<PricePlaceSet>()
                    };

                    task.Places.ForEach(place =>
                    {
                        tempMapMode.PricePlaces.Add(new PricePlaceSet
                        {
                            Place = place.Place,
                            SilverReward = place.SilverReward,
                            WinTimeSec = 0,
                            MaxTimeSec = place.MaxTimeSec,
                            IsCompleted = place.IsCompleted,
                            BuoysCount = place.BuoysCount,
                            GoldReward = place.GoldReward,
                            RacePlace = place.RacePlace
                        });
                    });
                    
                    tempMap.MapModeComplete.Add(tempMapMode);
                });

                MapList.Add(tempMap);
            }

            // After this sort, list positions stand for map order, and the unlock rules below
            // index maps by position, not by Id.
            MapList.Sort((x, y) => x.Id.CompareTo(y.Id));
        }

        /// <summary>
        /// Unlocks map 3 once maps 0 to 2 are all complete, then buys each later map once the map
        /// before it, from index 3 on, is complete, and then saves. With six maps the loop checks i
        /// = 3 and 4, so completing map 3 buys map 4 and completing map 4 buys map 5. Only
        /// CheckFirstOpen opens a Qualification mode; maps bought in the loop get no mode opened
        /// here.
        /// </summary>
        public void InitMapAndModeAvailable()
        {
            CheckFirstOpen(3);
            for (var i = 3; i < MapList.Count-1; i++)
            {
                if (CheckIsMapComplete(i))
                {
                    if (!MapList[i + 1].IsBought)
                    {
                        MapList[i + 1].IsBought = true;
                    }
                }
            }

            SaveMapsToJson();
        }

        /// <summary>
        /// Opens every mode of the given map, not only the next one, and saves. Find compares by
        /// reference, so the argument must be an element of MapList.
        /// </summary>
        public void OnQualificationPass(MapSet map)
        {
            MapList.Find(x=>x == map).MapModeComplete.ForEach(x => { x.IsOpened = true; });
            SaveMapsToJson();
        }

        /// <summary>
        /// Buys the map at endMapIndex and opens its Qualification mode when every map from
        /// startMapIndex up to, but not including, endMapIndex is complete. It returns without
        /// changes when that index is out of range or the map is already bought, so the
        /// qualification is opened only on the first unlock.
        /// </summary>
        private void CheckFirstOpen(int endMapIndex, int startMapIndex = 0)
        {
            if (endMapIndex >= MapList.Count)
            {
                return;
            }

            if (MapList[endMapIndex].IsBought)
            {
                return;
            }

            var isMapComplete = true;
            // There is no early exit, so every earlier map is checked and each one gets its
            // IsCompleted flag cached by CheckIsMapComplete.
            for (var i = startMapIndex; i < endMapIndex; i++)
            {
                if (!CheckIsMapComplete(i))
                {
                    isMapComplete = false;
                }
            }

            if (isMapComplete)
            {
                MapList[endMapIndex].IsBought = true;
                // Only the first Qualification mode is opened; a map without one is still bought.
                MapModeComplete qualification = null;
                foreach (var modeCompleteRef in MapList[endMapIndex].MapModeComplete)
                {
                    if (modeCompleteRef.EnumMode == EnumMode.Qualification)
                    {
                        qualification = modeCompleteRef;
                        break;
                    }
                }
                if (qualification != null)
                {
                    qualification.IsOpened = true;
                }

            }
        }

        /// <summary>
        /// A map counts as complete once it is flagged, or when every one of its modes is
        /// completed; a map with no modes is complete. The result is written back, so later calls
        /// and the next save keep it.
        /// </summary>
        private bool CheckIsMapComplete(int index)
        {
            if (MapList[index].IsCompleted)
            {
                return MapList[index].IsCompleted;
            }

            var isComplete = true;
            foreach (var mapModeComplete in MapList[index].MapModeComplete)
            {
                if (!mapModeComplete.IsCompleted)
                {
                    isComplete = false;
                }
            }

            MapList[index].IsCompleted = isComplete;
            return MapList[index].IsCompleted;
        }

        /// <summary>
        /// Marks the map bought and sets both prices to zero so it reads as free from then on.
        /// Prices are not saved, so ReadMap zeros them again for bought maps on the next launch.
        /// </summary>
        public MapSet OnBuyMap(int mapId)
        {
            var boughtMap = MapList.Find(mapSet => mapSet.Id == mapId);
            boughtMap.IsBought = true;
            boughtMap.SilverPrice = 0;
            boughtMap.GoldPrice = 0;
            SaveMapsToJson();
            return boughtMap;
        }

        /// <summary>
        /// Saves only progress, not prices or asset data: each map's Id and its bought and
        /// completed flags, each mode's opened, completed and time values, and each place's
        /// completed flag. Each call replaces the whole stored value.
        /// </summary>
        private void SaveMapsToJson()
        {
            var json = string.Empty;
            MapList.ForEach(set =>
            {
                var mapState = new MapState
                {
                    Id = set.Id,
                    IsBought = set.IsBought,
                    IsCompleted = set.IsCompleted,
                    MapModeComplete = new List<MapModeState>()
                };


                set.MapModeComplete.ForEach(complete =>
                {
                    var mode = new MapModeState
                    {
                        EnumMode = complete.EnumMode,
                        IsCompleted = complete.IsCompleted,
                        IsOpened = complete.IsOpened,
                        TimeSec = complete.TimeSec,
                        PricePlaces = new List<PricePlaceState>()
                    };

                    complete.PricePlaces.ForEach(placeSet =>
                    {
                        mode.PricePlaces.Add(new PricePlaceState
                        {
                            IsCompleted = placeSet.IsCompleted,
                            Place = placeSet.Place
                        });
                    });


                    mapState.MapModeComplete.Add(mode);
                });

                // The newline separators let InitBoughtMap split the text back into one JSON
                // object per map.
                json += $"{JsonUtility.ToJson(mapState)}\n";
            });

            PlayerPrefs.SetString(BoughtMapKey, json);
        }

        private void InitBoughtMap()
        {
            var data = PlayerPrefs.GetString(BoughtMapKey, string.Empty);
            if (data == string.Empty)
            {
                return;
            }

            var maps = data.Split(new[] {"\n"}, StringSplitOptions.RemoveEmptyEntries);
            // Old-format data is skipped entirely and the maps keep their asset defaults; the save
            // at the end of InitMapAndModeAvailable then overwrites it in the current format.
            if (data.LastIndexOf(OldDataSubstring) == -1)
            {
                foreach (var map in maps)
                {
                    ReadMap(map);
                }
            }
        }

        /// <summary>
        /// Applies one saved entry to the MapList map with the same Id and ignores entries whose Id
        /// no longer exists. Modes are matched by EnumMode and places by Place.
        /// </summary>
        private void ReadMap(string json)
        {
            var mapState = JsonUtility.FromJson<MapState>(json);
            var mapData = MapList.Find(x => x.Id == mapState.Id);
            if (mapData == null)
            {
                return;
            }

            mapData.IsBought = mapState.IsBought;
            if (mapData.IsBought)
            {
                // These zeros match what OnBuyMap sets, since prices are not part of the saved
                // state.
                mapData.GoldPrice = 0;
                mapData.SilverPrice = 0;
            }
            mapData.IsCompleted = mapState.IsCompleted;

            mapData.MapModeComplete.ForEach(complete =>
            {
                // A mode added since the save has no saved entry and keeps its asset defaults.
                var modeState = mapState.MapModeComplete.Find(state => state.EnumMode == complete.EnumMode);
                if (modeState == null)
                {
                    return;
                }
                complete.IsOpened = modeState.IsOpened;
                complete.IsCompleted = modeState.IsCompleted;
                complete.TimeSec = modeState.TimeSec;
                complete.PricePlaces.ForEach(set =>
                {
                    var placeState = modeState.PricePlaces.Find(state => state.Place == set.Place);
                    // A place with no saved entry is reset to not completed rather than keeping
                    // its asset value.
                    set.IsCompleted = placeState != null && placeState.IsCompleted;
                });
            });
        }

        /// <summary>
        /// Requests the named bundle when one is given; otherwise it requests the current map's
        /// bundle if that map has one, and if neither holds, nothing is requested.
        /// </summary>
        public void LoadMapAsync(string assetBundleName = "")
        {
            if (!string.IsNullOrEmpty(assetBundleName))
            {
                AssetBundleManager.Instance.UploadAssetBundle(assetBundleName, GameItemType.Map);
            }
            else if (CurrentMap.HasAssetBundle())
            {
                AssetBundleManager.Instance.UploadAssetBundle(CurrentMap.AssetBundleName, GameItemType.Map);
            }
        }
    }
}
