/*
 * Builds once, at setup, the prefabs and asset bundles that the scenes and game scripts
 * instantiate or load: the oar and boat models registered as bundles, two rafter rigs, the bot,
 * the list-item prefabs and the Helper object that carries the game's service components. Each
 * prefab comes from EngineHost.CreatePrefab with a callback that adds components and sets
 * serialized fields by name through Set. Fill or FillAll then supply whatever is still empty. The
 * order matters: oar prefabs must exist before the rafters, which read them, and the rafters
 * before the bot, which references them. The readonly fields keep the results for Scenes to wire
 * in.
 */
using System.Collections.Generic;
using System.Linq;
using Boats;
using Bots;
using GameLogic;
using Helpers;
using Localization;
using ScriptableObjects;
using Services;
using Static;
using TapjoyUnity.Internal;
using UI.Levels;
using UI.Menu.ListItems;
using UI.ShopListItems;
using UI.SingleMap;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WaterBuoyancy;
using static Example.Game;

namespace Example
{
    /// <summary>
    /// The prefabs and asset bundles of the game: helper, boats, rafters, oars, bot and list items.
    /// </summary>
    public class Prefabs
    {
        /// <summary>
        /// Assigned only in the constructor; Scenes hands them to scene components such as
        /// InitHelpers, the shops, LevelsManager, LeadBoardView, BotManager and GameManager.
        /// </summary>
        public readonly GameObject Helper, Rafter, BikeRafter, Bot, BoatItem, OarItem, EmptyItem, PackageItem, LeadRow, MapLevel;

        public Prefabs(Catalogue c, string serverUrl)
        {
            foreach (var oar in c.Oars)
            {
                // The oar model is nothing but a Renderer; registering it under its bundle name
                // lets the game's bundle loading return this prefab.
                oar.Prefab = EngineHost.CreatePrefab(oar.AssetBundleName, go => go.AddComponent<Renderer>());
                // The inventory sprite is an empty Sprite whose only content is the item's NameKey
                // as its name.
                oar.InventorySprite = new Sprite { name = oar.NameKey };
                EngineHost.AddAssetBundle(oar.AssetBundleName, oar.Prefab);
            }
            // Built after the oar loop because RafterPrefab adds one renderer per oar, named from
            // oar.Prefab.
            Rafter = RafterPrefab("Rafter", c);
            // The rafter's stroke clips (forward, both turns, back) play the row sound once a stroke.
            EngineHost.AddAnimationEvent(Rafter.GetComponent<Animator>(), "PlayRowSound", 1, "state", 1, 2, 3, 4);
            BikeRafter = RafterPrefab("BikeRafter", c);
            foreach (var boat in c.Boats)
            {
                // Catalogue.BikeIds, collected from the JSON "Bike" flags, decides whether the
                // boat gets a bike simulator or a boat simulator.
                boat.Prefab = EngineHost.CreatePrefab(boat.AssetBundleName, go => BoatPrefab(go, boat, c.BikeIds.Contains(boat.Id)));
                boat.InventorySprite = new Sprite { name = boat.NameKey };
                EngineHost.AddAssetBundle(boat.AssetBundleName, boat.Prefab);
            }
            foreach (var map in c.Maps)
            {
                // A map's bundle holds the sprite that Catalogue.Load made for it.
                EngineHost.AddAssetBundle(map.AssetBundleName, map.InventorySprite);
            }
            Bot = EngineHost.CreatePrefab("Bot", go =>
            {
                var bot = go.AddComponent<BotController>();
                // Both rafter prefabs are set before Fill; Fill skips fields that are already
                // non-null, so these references survive.
                Set(bot, "_rafterPrefab", Rafter);
                Set(bot, "_waterBikeRafterPrefab", BikeRafter);
                Fill(bot);
            });
            BoatItem = EngineHost.CreatePrefab("BoatMenuItem", go => ListItem(go.AddComponent<BoatMenuItem>(), ItemType.boat));
            OarItem = EngineHost.CreatePrefab("OarMenuItem", go => ListItem(go.AddComponent<OarMenuItem>(), ItemType.oar));
            EmptyItem = EngineHost.CreatePrefab("EmptyItem", go => go.AddComponent<EmptyListItem>());
            MapLevel = EngineHost.CreatePrefab("MapLevelItem", go =>
            {
                var item = go.AddComponent<MapLevelItem>();
                // The lock button is made and assigned before ListItem's Fill, so Fill does not
                // create a second one.
                var lockBtn = Scenes.Add<Button>("lockBtn", go.transform);
                Set(item, "lockBtn", lockBtn);
                Set(item, "lockGo", lockBtn.gameObject);
                ListItem(item, ItemType.level_map);
                // MapLevelItem's own Start hides the base one that listens to btn: the prefab calls it.
                item.btn.onClick.AddListener(item.OnClickItem);
                // okGo only exists once ListItem's Fill has created it, which is why it is hidden
                // last.
                Get<GameObject>(item, "okGo").SetActive(false);
            });
            LeadRow = EngineHost.CreatePrefab("LeadRow", go =>
            {
                var row = go.AddComponent<LeadRow>();
                // Fill creates the icon and reward views with their child objects; only after that
                // can Off hide the medal icons and reward rows.
                Fill(row);
                Scenes.Off(Get<RaceIconView>(row, "_iconView"), "_goldIcon", "_silverIcon", "_bronzeIcon");
                var reward = Get<RaceRewardView>(row, "_rewardView");
                Scenes.Off(reward, "_goldReward", "_silverReward");
                // Each amount sits in its row.
                foreach (var kind in new[] { "_goldReward", "_silverReward" })
                {
                    // Fill put each value text directly under the reward view; it is moved under
                    // its row object, keeping its local transform.
                    Get<Text>(reward, kind + "Value").transform.SetParent(Get<GameObject>(reward, kind).transform, false);
                }
            });
            PackageItem = EngineHost.CreatePrefab("PackageItem", go =>
            {
                var item = go.AddComponent<PackageItem>();
                // Three slots, each with its content and img assigned before Fill, so that Fill
                // leaves them alone.
                item.contentImgList = Enumerable.Range(0, 3).Select(i =>
                {
                    var slot = Scenes.Add<PackageImgItem>("PackageSlot" + i, go.transform);
                    slot.content = Scenes.Go("content", slot.transform);
                    slot.img = Scenes.Add<Image>("img", slot.content.transform);
                    return slot;
                }).ToList();
                item.priceBtnObj = Relay(go.transform, "BuyPackageBtn", item.OnClickBuy);
                Relay(go.transform, "PackageLeftBtn", item.OnClickLeftArrow);
                Relay(go.transform, "PackageRightBtn", item.OnClickRightArrow);
                Fill(item);
                // Loc runs after Fill because the header, description and current texts are
                // created by Fill.
                Scenes.Loc(item, "headerTxt", "descriptionTxt", "currentTxt");
            });
            Helper = EngineHost.CreatePrefab("Helper", go =>
            {
                // Tagged so that the object can be found through Tags.Helper. Its catalogue-backed
                // fields are set before FillAll, so FillAll fills only what is left.
                go.tag = Tags.Helper;
                Set(go.AddComponent<Data>(), "_startSettings", c.StartSettings);
                go.AddComponent<DataBaseHelper>();
                go.AddComponent<LocalizationHelper>().ReadFromFile();
                Set(go.AddComponent<MapsHelper>(), "_maps", c.Maps);
                Set(go.AddComponent<OarsHelper>(), "_oars", c.Oars);
                Set(go.AddComponent<BoatsHelper>(), "_boats", c.Boats);
                Set(go.AddComponent<PackageHelper>(), "_packages", c.Packages);
                go.AddComponent<RaceInfoHelper>();
                go.AddComponent<EnergyHelper>();
                go.AddComponent<EveryDayBonus>();
                Set(go.AddComponent<NotificationHelper>(), "_notificationServerURL", serverUrl);
                go.AddComponent<SceneHelper>();
                go.AddComponent<SwipeHelper>();
                go.AddComponent<InputHelper>();
                go.AddComponent<MyPollfishListener>();
                go.AddComponent<TapjoyUnityInit>();
                go.AddComponent<AudioHelper>();
                go.AddComponent<AdsHelper>();
                go.AddComponent<InAppPurchases>();
                go.AddComponent<AssetBundleManager>();
                go.AddComponent<BotsHelper>();
                FillAll(go);
            });
        }

        /// <summary>
        /// Sets up a physics body with a box collider centred 0.5 above the origin and sized
        /// 3×1×1.5, so it spans x from -1.5 to 1.5, y from 0 to 1 and z from -0.75 to 0.75. It adds
        /// floating behaviour, a simulator chosen by the bike flag, a rafter mount 0.3 up and stats
        /// copied from the catalogue boat.
        /// </summary>
        private static void BoatPrefab(GameObject go, Boat boat, bool isBike)
        {
            go.AddComponent<Rigidbody>();
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.5f, 0);
            box.size = new Vector3(3, 1, 1.5f);
            go.AddComponent<FloatingObject>();
            var sim = isBike ? go.AddComponent<BikeSimulator>() : go.AddComponent<BoatSimulator>();
            Set(sim, "_rafterContainer", Scenes.Go("RafterContainer", go.transform, new Vector3(0, 0.3f, 0)).transform);
            // A closed hull hides the rafter's legs.
            Set(sim, "_removeRafterParts", boat.NameKey == "boat_kayak_name" ? new[] { RafterPartType.Foots, RafterPartType.Legs } : new RafterPartType[0]);
            var stats = go.AddComponent<BoatStats>();
            stats.speed = boat.Speed;
            stats.maneuv = boat.Maneuver;
            stats.resilience = boat.Resilience;
            go.AddComponent<CheckHeadDown>();
            // The one-shot particle list holds just the child "Splash" particle system.
            Set(go.AddComponent<PlayParticalsOneShot>(), "_particals", new[] { Scenes.Add<ParticleSystem>("Splash", go.transform) });
            Scenes.Add<Renderer>("Hull", go.transform);
            // FillAll runs last so that it also reaches the Hull and Splash children made just
            // above.
            FillAll(go);
        }

        /// <summary>
        /// The rig has an animator, first-person eyes 1.2 above the origin, an Oars container with
        /// one renderer per catalogue oar, and one child per RafterPartType (Foots, Legs, UpLegs).
        /// Those parts are what a boat's _removeRafterParts list names.
        /// </summary>
        private static GameObject RafterPrefab(string name, Catalogue c) => EngineHost.CreatePrefab(name, go =>
        {
            var view = go.AddComponent<RafterView>();
            go.AddComponent<RowingMusic>();
            Set(view, "_animator", go.AddComponent<Animator>());
            Set(view, "_firstPersonCameraTransform", Scenes.Go("Eyes", go.transform, new Vector3(0, 1.2f, 0)).transform);
            var oars = Scenes.Go("Oars", go.transform).transform;
            c.Oars.ForEach(oar => Scenes.Add<Renderer>(oar.Prefab.name, oars));
            Set(view, "_oarContainer", oars);
            Set(view, "_parts", new[] { RafterPartType.Foots, RafterPartType.Legs, RafterPartType.UpLegs }
                .Select(t => new RafterView.RafterPart { Type = t, Part = Scenes.Go(t.ToString(), go.transform) }).ToList());
        });

        /// <summary>
        /// LayoutElement lets the item size itself in a layout group. itemType is set before Fill,
        /// and Loc runs after Fill because Fill creates the nameItem text.
        /// </summary>
        private static void ListItem(BaseListITem item, ItemType type)
        {
            item.gameObject.AddComponent<LayoutElement>();
            item.itemType = type;
            Fill(item);
            Scenes.Loc(item, "nameItem");
        }

        /// <summary>
        /// A button with a persistent listener inside a prefab: Instantiate aims it at the clone's target.
        /// </summary>
        private static GameObject Relay(Transform parent, string name, UnityAction call)
        {
            var button = Scenes.Add<Button>(name, parent);
            // The listener points at the prefab's own component.
            button.onClick.AddListener(call);
            return button.gameObject;
        }
    }
}
