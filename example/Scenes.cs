/*
 * Builds the main-menu and race scenes in code. Each one sets only the fields and objects the game
 * needs explicitly; Game.Fill supplies the rest the way a saved scene would. Parentless objects
 * are recorded in Roots, and each scene ends with FillRoots, which runs FillAll over every root
 * and clears the list for the next scene. Throughout, fields are set before a Fill so that Fill
 * keeps them, while Loc, Off and Get on filled fields come after a Fill because the objects they
 * touch exist only then. Fill(view, under) places the objects it creates under a chosen content
 * transform, so they show and hide with that panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ambient;
using Boats;
using Bots;
using Enums;
using EventOwn;
using Frog;
using GameLogic;
using Helpers;
using Localization;
using TestScene;
using UI;
using UI.Dialogs;
using UI.GameLevel;
using UI.Levels;
using UI.Menu;
using UI.Popups;
using UI.Sales;
using UI.Shop;
using UI.ShopListItems;
using UI.SingleMap;
using UI.TopPanel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Water;
using Water.Rain;
using Water_Buoyancy.Scripts;
using Object = UnityEngine.Object;
using static Example.Game;

namespace Example
{
    /// <summary>
    /// The scenes as the Unity scenes hold them; what is not set here is filled as a saved scene fills it.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Top-level objects made by Go since the last FillRoots. The null filter in FillRoots
        /// skips any that Unity has already destroyed.
        /// </summary>
        private static readonly List<GameObject> Roots = new List<GameObject>();

        public static void Menu(Prefabs p, Catalogue c)
        {
            // A root InitHelpers is given the Helper prefab that carries the game's services.
            Set(Add<InitHelpers>("InitHelpers", null), "prefabHelper", p.Helper);
            var canvas = Go("Canvas").transform;
            var top = Go("TopPanel", canvas);
            Add<MoneyPanelView>("Money", top.transform);
            var energy = Add<EnergyPanelView>("Energy", top.transform);
            // Ten "+" texts named "energy" with no LocalizationText, because their text is given.
            // When all of them are active and next to each other in scene order, Look collapses
            // them into "energy: + x10".
            Set(energy, "_energyCells", Enumerable.Range(0, 10).Select(i => Label(energy.transform, "energy", "+").gameObject).ToArray());

            var panel = new Dictionary<MenuState, Transform>();
            var content = new Dictionary<MenuState, Transform>();
            // Each MenuState gets a PanelActivityController named "Panel" plus the state, with an
            // inactive child named after the state. The two dictionaries let later code drop each
            // screen's widgets into its state's content.
            foreach (MenuState state in Enum.GetValues(typeof(MenuState)))
            {
                var controller = Add<PanelActivityController>("Panel" + state, canvas);
                controller.panel = state;
                panel[state] = controller.transform;
                content[state] = Go(state.ToString(), controller.transform, active: false).transform;
            }
            // After the panels, so that they listen before the navigator's Start shows the first state.
            var nav = Add<MenuNavigator>("Navigator", canvas);
            // The navigator is given the top panel it controls.
            Set(nav, "_panelTop", top);

            var menu = content[MenuState.Menu];
            Label(menu, "title_key");
            Set(Add<MenuView>("MenuView", menu), "_hasMainMenu", true);
            var merch = content[MenuState.Merch];
            // Both inventory lists are built with the same item and empty prefabs. The oar list
            // starts hidden so that the boats tab shows first, and each tab action activates
            // exactly one of the two lists.
            var myBoats = Staff(Add<MyBoats>("MyBoats", merch), p.BoatItem, p.EmptyItem);
            var myOars = Staff(Add<MyOars>("MyOars", merch), p.OarItem, p.EmptyItem);
            myOars.gameObject.SetActive(false);
            UnityAction boatsTab = () => { myBoats.gameObject.SetActive(true); myOars.gameObject.SetActive(false); };
            UnityAction oarsTab = () => { myBoats.gameObject.SetActive(false); myOars.gameObject.SetActive(true); };
            Btn(merch, "BoatsTabBtn", boatsTab);
            Btn(merch, "OarsTabBtn", oarsTab);
            Btn(merch, "MerchLevelsBtn", nav.ClickShowLevels);
            var preview = Add<SelectRafterOar>("RafterPreview", merch);
            // The preview gets one child per oar, named after the oar prefab, matching the
            // renderers in the rafter's Oars container.
            c.Oars.ForEach(oar => Go(oar.Prefab.name, preview.transform));

            // The controller starts with the scene; its popup opens from the menu.
            var sales = Add<SalesController>("Sales", canvas);
            // The popup lives inside the menu content and starts inactive; only SalesBtn opens it.
            var popup = Go("SalesPopup", menu, active: false);
            sales.saleList = c.Sales;
            // Five sale slots, each marked _hasSale after its Fill.
            sales.botListItems = Slots<ShopListItem>(popup.transform, "SaleSlot", ItemType.boat, item => Set(item, "_hasSale", true));
            Btn(popup.transform, "SaleLeftBtn", sales.OnClickLeftArrow);
            Btn(popup.transform, "SaleRightBtn", sales.OnClickRightArrow);
            Btn(popup.transform, "SaleCloseBtn", () => popup.SetActive(false));
            // Passing the popup as `under` places the objects Fill creates inside the popup rather
            // than under the controller.
            Fill(sales, popup.transform);
            // The three stats views are created by the Fill above, so their texts can be localized
            // only now.
            foreach (var stats in new[] { sales.statsBoat, sales.statsOar, sales.statsMap }) Loc(stats, "objName");
            Loc(sales.statsMap, "objDescription");
            Btn(menu, "LevelsBtn", nav.ClickShowLevels);
            Btn(menu, "MyBoatsBtn", () => { nav.ClickShowMerch(); boatsTab(); });
            Btn(menu, "MyOarsBtn", () => { nav.ClickShowMerch(); oarsTab(); });
            // Opening the popup also calls InitCurrentIndex on the sales controller.
            Btn(menu, "SalesBtn", () => { popup.SetActive(true); sales.InitCurrentIndex(); });
            Btn(menu, "AdsDialogBtn", nav.ShowAddMoreCoinsDialog);

            Label(content[MenuState.Shop], "shop_key");
            Add<MainShop>("MainShop", content[MenuState.Shop]);
            var boatShop = Add<BoatShop>("BoatShop", content[MenuState.ShopBoats]);
            boatShop.botListItems = Slots<BoatListItem>(boatShop.transform, "BoatSlot", ItemType.boat);
            // Select assigns the shop's select button and selected label before Fill, so Fill
            // keeps them.
            boatShop.btnSelect = Select(boatShop);
            Fill(boatShop);
            Loc(boatShop, "boatName");
            var mapShop = Add<MapShop>("MapShop", content[MenuState.ShopMaps]);
            // Each map slot's okGo is created by the slot's Fill and then hidden.
            mapShop.botListItems = Slots<MapListItem>(mapShop.transform, "MapSlot", ItemType.map, item => item.okGo.SetActive(false));
            Fill(mapShop);
            Loc(mapShop, "_mapName", "_mapInfo");
            var oarShop = Add<OarShop>("OarShop", content[MenuState.ShopOars]);
            oarShop.botListItems = Slots<OarListItem>(oarShop.transform, "OarSlot", ItemType.oar);
            oarShop.btnSelect = Select(oarShop);
            Fill(oarShop);
            Loc(oarShop, "oarName", "oarType");
            Add<PackageShop>("PackageShop", content[MenuState.ShopPackage]).prefabPackage = p.PackageItem;

            var levels = Add<LevelsManager>("LevelsManager", content[MenuState.Levels]);
            Set(levels, "_mapLevelPrefab", p.MapLevel);
            levels.levels = c.Levels;
            // One TaskCellView per mode, named "cell_" plus its EnumMode and given that mode.
            // After Fill, the time texts and all four game buttons start hidden.
            Set(levels, "_taskCells", c.Modes.Select(mode =>
            {
                var cell = Add<TaskCellView>("cell_" + mode.EnumMode, levels.transform);
                Set(cell, "_mode", mode);
                Fill(cell);
                Loc(cell, "_title", "_description");
                Off(Get<TrackTimeView>(cell, "_timeView"), "_currentTimeTxt", "_maxTimeTxt");
                Off(Get<TrackButtons>(cell, "_buttonsView"), "_playGameBtn", "lockGameBtn", "_restartGameBtn", "_restartWinGameBtn");
                return cell;
            }).ToArray());
            Fill(levels);
            Loc(levels, "_levelNumberTxt");
            var single = Add<SingleMapView>("SingleMapView", content[MenuState.SingleMapView]);
            // Set returns its target, so the LeadBoardView, already holding the row prefab,
            // becomes the single view's board view.
            Set(single, "_boardView", Set(Add<LeadBoardView>("LeadBoard", single.transform), "_leadRowPrefab", p.LeadRow));
            Fill(single);
            Loc(single, "_mapTitle", "_mapDescription", "_modeDescription");
            var load = Add<LoadLevelView>("LoadLevelView", content[MenuState.LoadMap]);
            Fill(load);
            // The load progress bar starts empty.
            Get<Image>(load, "_progressImage").fillAmount = 0;
            Loc(load, "_mapNameTxt", "_descriptionTxt");
            Label(content[MenuState.LoadMap], "loading_key");
            Label(content[MenuState.LoadGame], "loading_key");

            // The view sits on the panel object itself, with the state's content as its _content.
            // Its Fill places the created widgets in that content, so they show with it.
            var energyView = panel[MenuState.AddEnergyView].gameObject.AddComponent<AddMoreEnergyView>();
            Set(energyView, "_content", content[MenuState.AddEnergyView].gameObject);
            Fill(energyView, content[MenuState.AddEnergyView]);
            Label(content[MenuState.AddEnergyView], "add_energy_key");
            // The buy and free buttons come from the Fill above; each gets a localized label
            // inside it.
            Label(Get<Button>(energyView, "_buyEnergyBtn").transform, "buy_energy_key");
            Label(Get<Button>(energyView, "_getFreeBtn").transform, "free_energy_key");
            Fill(Add<DialogView>("DialogView", content[MenuState.DialogView]));
            Label(content[MenuState.DialogView], "more_gold_key");
            // Built like the energy view: the component on the panel, its filled widgets in the
            // state's content.
            Fill(panel[MenuState.EveryDayBonus].gameObject.AddComponent<EveryDayBonusView>(), content[MenuState.EveryDayBonus]);
            Label(content[MenuState.EveryDayBonus], "daily_bonus_key");
            Label(content[MenuState.EarningsView], "earnings_key");
            Label(content[MenuState.Sales], "sales_key");
            // Main-menu settings: _inGame is false and isMainMenu is true.
            Settings(canvas, content[MenuState.Setings], false);
            // The calibration view sits on the content object and uses that object as its own
            // _content.
            var acc = content[MenuState.Accelerometer].gameObject.AddComponent<AccelerometerView>();
            Set(acc, "_content", acc.gameObject);
            Label(acc.transform, "calibration_key");

            Label(content[MenuState.Gold], "gold_shop_key");
            // The five names pair by index with GoldPacks[0..4], so the pack list must be in that
            // order and have at least five entries, or packs[i] throws.
            Donate(Add<DonateGoldShopView>("DonateGold", content[MenuState.Gold]), c.GoldPacks,
                "GoldForExpenses", "SalaryInGold", "GoldSafe", "FreightGold", "GoldRush");
            Label(content[MenuState.Silver], "silver_shop_key");
            Donate(Add<DonateSilverShopView>("DonateSilver", content[MenuState.Silver]), c.SilverPacks,
                "PocketSilver", "SilverForExpenses", "BoxOfSilver", "SilverSafe", "SilverVault");

            Add<PurseFooterView>("Footer", canvas);
            // The exit question panel starts hidden; its two buttons call the navigator.
            nav.exitPanel = Go("ExitPanel", canvas, active: false);
            Label(nav.exitPanel.transform, "exit_question_key");
            Btn(nav.exitPanel.transform, "ExitYesBtn", nav.OnClickExitYes);
            Btn(nav.exitPanel.transform, "ExitNoBtn", nav.OnClickExitNo);
            // Fills everything under the menu roots after the explicit fills above.
            FillRoots();
            // The system dialog is created by the Fill above and then hidden.
            Get<GameObject>(nav, "_systemDialog").SetActive(false);
        }

        public static void Race(Prefabs p)
        {
            // The scene's lighting settings: a light grey-blue haze, which Fog weather shows.
            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color(0.62f, 0.7f, 0.75f);
            RenderSettings.fogDensity = 0.02f;
            // GameManager's spawn point is a root object at the origin, where the rafter is
            // placed.
            var gm = Add<GameManager>("GameManager", null);
            Set(gm, "_playerSpawnPoint", Go("PlayerSpawn").transform);
            Set(gm, "_rafterPrefab", p.Rafter);
            Set(gm, "_waterBikeRafterPrefab", p.BikeRafter);
            var firstPerson = Camera<Player1stPersonCamera>("FirstPersonCamera", Static.Tags.FirstPersonCamera);
            // The first-person camera gets a trigger box collider.
            firstPerson.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            Set(gm, "_firstPersonCamera", firstPerson);
            Set(gm, "_thirdPersonCamera", Camera<Player3rdPersonCamera>("ThirdPersonCamera", Static.Tags.ThirdPersonCamera));
            Set(gm, "_rain", Add<FollowByPlayer>("Rain", null));
            Set(Add<WaterFog>("WaterFog", null), "_waterFogDensity", 0.15f);
            var terrain = Go("Terrain");
            terrain.AddComponent<Terrain>();
            terrain.AddComponent<TerrainSplatTweeker>().ParalaxStrength = 0.05f;
            // The frog stands at (-20, 0, 10), with its body renderer as the root of the objects
            // its animator fades.
            var frog = Go("Frog", null, new Vector3(-20, 0, 10));
            frog.AddComponent<FrogAnimator>().FadeObjectsRoot = Add<Renderer>("FrogBody", frog.transform).gameObject;
            frog.AddComponent<ObjectRotator>();

            // The river runs along -x, the way the boats are pushed; water sections switch at x = -38.
            var water1 = Water("Water1", -15, 50);
            var water2 = Water("Water2", -60, 40);
            // The start trigger sits at x = 0, 6 long and 30 wide, shows Water1 and is what
            // GameManager receives as _firstWater.
            var startWater = Trigger<ShowWater>("StartWater", 0, 6, 30);
            startWater.waterToShow.Add(water1);
            Set(gm, "_firstWater", startWater);
            var waterSwitch = Trigger<ShowWater>("WaterSwitch", -38, 1, 30);
            waterSwitch.waterToShow.Add(water2);
            waterSwitch.waterToHide.Add(water1);
            // At the same x as the water switch, the FX trigger swaps the "water_fx" child of
            // Water1 for that of Water2.
            var fx = Trigger<ShowFX>("FxSwitch", -38, 1, 30);
            fx.fxObjShow = new List<GameObject> { Go("water_fx", water2.transform) };
            fx.fxObjHide = new List<GameObject> { Go("water_fx", water1.transform) };
            // Gates stand at x = -12, -24 and -36.
            for (var i = 1; i <= 3; i++)
            {
                var gate = Go("Gate" + i, null, new Vector3(-12 * i, 0, 0));
                // The pass is 6 wide in z, so it covers z from -3 to 3.
                Trigger<CheckPoint>("Pass", 0, 1, 6, gate.transform);
                // Either side of the pass, out to the water's edges (z = ±20).
                Trigger<MissCheckPoint>("MissLeft", 0, 1, 17, gate.transform, 11.5f);
                Trigger<MissCheckPoint>("MissRight", 0, 1, 17, gate.transform, -11.5f);
            }
            // Five coins along the centre line, each trigger 1 by 3.
            foreach (var x in new[] { -6, -18, -30, -42, -48 }) Trigger<CoinView>("Coin", x, 1, 3);
            Trigger<Goldfish>("Goldfish", -52, 1, 3);
            // The box is 10 along x and 20 along z before rotation.
            var flow = Trigger<Flow>("Flow", -25, 10, 20);
            flow.FlowStrenght = 1.5f;
            // A yaw of -90° turns local +z to world -x, downstream, so the 20 m side then lies
            // along the river.
            flow.transform.rotation = Quaternion.Euler(0, -90, 0);
            // The whirlpool is a trigger capsule of radius 4 at (-50, 0, 4.5) with one Swirl child
            // to rotate.
            var pool = Go("Whirlpool", null, new Vector3(-50, 0, 4.5f));
            var capsule = pool.AddComponent<CapsuleCollider>();
            capsule.isTrigger = true;
            capsule.radius = 4;
            var whirl = pool.AddComponent<Whirlpool>();
            whirl.FlowStrenght = 3;
            whirl.rotateSpeed = 90;
            whirl.spriteObj = new List<Transform> { Go("Swirl", pool.transform).transform };
            Trigger<WaterSoundTrigger>("SoundLittle", -2, 1, 30).waterSoundPower = WaterSoundTrigger.WaterSoundPower.little;
            Trigger<WaterSoundTrigger>("SoundHigh", -30, 1, 30).waterSoundPower = WaterSoundTrigger.WaterSoundPower.high;
            // The finish line at x = -60 spans the full 40 m width. Its camera is untagged and
            // sits at (-68, 3, 0), past the line.
            Trigger<Finish>("Finish", -60, 1, 40).FinishCamera = Camera<FinishCamera>("FinishCamera", "Untagged", new Vector3(-68, 3, 0));

            var bots = Add<BotManager>("BotManager", null);
            bots.botPrefab = p.Bot;
            // The bots start a boat length behind the player.
            bots.spawnBotListFirstCut = new[] { Go("BotSpawnA", null, new Vector3(4, 0, 4)).transform, Go("BotSpawnB", null, new Vector3(4, 0, -4)).transform };
            // The second spawn pair is one metre closer, at x = 3, on the same z = ±4 lanes.
            bots.spawnBotListSecondCut = new[] { Go("BotSpawnC", null, new Vector3(3, 0, 4)).transform, Go("BotSpawnD", null, new Vector3(3, 0, -4)).transform };
            // Each BotManager mode list gets its own pair of routes.
            bots.movePointParrent_ForSlalom = Routes("Slalom");
            bots.movePointParrent_ForCuttedSlalom1 = Routes("CuttedSlalom1");
            bots.movePointParrent_ForCuttedSlalom2 = Routes("CuttedSlalom2");
            bots.movePointParrent_ForRodeo = Routes("Rodeo");

            var hud = Go("HUD").transform;
            Add<RaceInfoView>("RaceInfo", hud);
            // Fill returns the view, so the countdown text it created can be hidden straight away.
            Fill(Add<CountDown>("CountDown", hud)).CountDownViewText.gameObject.SetActive(false);
            var red = Add<RedScreen>("RedScreen", hud);
            red.redScreen = Add<Image>("redScreen", red.transform).gameObject;
            Fill(red).countDownTxt.gameObject.SetActive(false);
            // The warning text holds the key "capsize_key", which LocalizationText translates.
            Get<Text>(red, "_warningTxt").gameObject.AddComponent<LocalizationText>();
            Get<Text>(red, "_warningTxt").text = "capsize_key";
            var pause = Add<PauseUIManager>("PauseUI", hud);
            var pausePanel = Go("PausePanel", hud, active: false);
            Label(pausePanel.transform, "pause_key");
            // In-game settings: the component sits in the HUD and its content inside the pause
            // panel.
            var settings = Settings(hud, pausePanel.transform, true);
            // Pausing enables the pause panel.
            pause.EnableOnPause = new List<GameObject> { pausePanel };
            Fill(pause).ResumeButton.gameObject.SetActive(false);
            var over = Add<GameOverInfoPanel>("GameOver", hud);
            // The game-over panel's created widgets go under its GameOverMain child.
            Fill(over, Go("GameOverMain", over.transform).transform);
            Label(Get<Image>(over, "_winImage").transform, "win_key");
            Label(Get<Image>(over, "_loseImage").transform, "lose_key");
            // The reward Text object is used as the container for the reward label and both rows.
            var rewards = Get<Text>(over, "_rewardParrent").transform;
            Label(rewards, "reward_key");
            // Each amount sits in its row, and the rows in the reward block.
            foreach (var kind in new[] { "_silverReward", "_goldReward" })
            {
                var row = Get<GameObject>(over, kind + "Parrent").transform;
                row.SetParent(rewards, false);
                Get<Text>(over, kind + "Text").transform.SetParent(row, false);
            }
            // Calibration sits inside the pause panel, with inactive content of its own.
            // _settingsContent points at the settings content, so the view can switch between the
            // two.
            var acc = Add<AccelerometerView>("Calibration", pausePanel.transform);
            var accContent = Go("CalibrationContent", acc.transform, active: false);
            Set(acc, "_content", accContent);
            Set(acc, "_settingsContent", settings.settingsPanel);
            Fill(acc, accContent.transform);
            Label(accContent.transform, "calibration_key");

            // Development tools, off as in a build; tests switch "Dev" on.
            var dev = Go("Dev", null, active: false).transform;
            Add<ForAnimationTest>("AnimationTest", dev);
            var shader = Add<Renderer>("ShaderTest", dev);
            // The test renderer's material gets _MaxRippleTime = 2, and its test component two
            // ripple entries indexed 0 and 1.
            shader.material.SetFloat("_MaxRippleTime", 2);
            Set(shader.gameObject.AddComponent<ForShaderTest>(), "_rippleValues", new[] { new ForShaderTest.RippleValues { RippleIndex = 0 }, new ForShaderTest.RippleValues { RippleIndex = 1 } });
            Add<PlayPauseUI>("PlayPauseUI", dev);
            var update = Add<UpdateController>("UpdateController", dev);
            Btn(dev, "UpdateArrow0", () => update.OnClickArrow(0));
            Btn(dev, "UpdateArrow1", () => update.OnClickArrow(1));
            // Fills everything under the race roots, including the inactive Dev tree.
            FillRoots();
        }

        /// <summary>
        /// Without a parent, the object is recorded in Roots for FillRoots. The position is local
        /// to the parent, because SetParent keeps local values. The object is made active first and
        /// switched off last when active is false.
        /// </summary>
        public static GameObject Go(string name, Transform parent = null, Vector3 position = default, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            else Roots.Add(go);
            go.transform.localPosition = position;
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent) where T : Component
        {
            var c = Go(name, parent).AddComponent<T>();
            // As Unity makes them, a button, toggle or slider draws with an Image of its own.
            if (c is Selectable) c.gameObject.AddComponent<Image>();
            return c;
        }

        private static Button Btn(Transform parent, string name, UnityAction click)
        {
            var button = Add<Button>(name, parent);
            button.onClick.AddListener(click);
            return button;
        }

        /// <summary>
        /// A static text holding a localization key, translated by LocalizationText.
        /// </summary>
        private static Text Label(Transform parent, string key, string text = null)
        {
            // The object is named after the key. Its text is the key itself unless explicit text
            // is given, and only key labels get LocalizationText: Label(t, "energy", "+") shows a
            // plain "+".
            var label = Add<Text>(key, parent);
            label.text = text ?? key;
            if (text == null) label.gameObject.AddComponent<LocalizationText>();
            return label;
        }

        /// <summary>
        /// The named texts show keys the scripts put there: LocalizationText translates them.
        /// </summary>
        public static void Loc(Component view, params string[] texts)
        {
            // Each named field must already hold a Text, so this runs after the Fill that creates
            // it.
            foreach (var text in texts) Get<Text>(view, text).gameObject.AddComponent<LocalizationText>();
        }

        public static void Off(Component view, params string[] objects)
        {
            // A field may hold a GameObject or a component. It is read as Object first, and if
            // that is not a GameObject, the component's gameObject is switched off instead.
            foreach (var o in objects) (Get<Object>(view, o) as GameObject ?? Get<Component>(view, o).gameObject).SetActive(false);
        }

        /// <summary>
        /// Returns the target so that calls can nest, as with the lead board.
        /// </summary>
        private static T Set<T>(T target, string field, object value)
        {
            Game.Set(target, field, value);
            return target;
        }

        /// <summary>
        /// Returns the view so that a filled field can be used straight away.
        /// </summary>
        private static T Fill<T>(T view, Transform under = null) where T : Component
        {
            Game.Fill(view, under);
            return view;
        }

        private static void FillRoots()
        {
            // Each root's whole tree is filled, inactive children included, and the list is then
            // emptied for the next scene.
            Roots.Where(x => x != null).ToList().ForEach(FillAll);
            Roots.Clear();
        }

        /// <summary>
        /// The item and empty prefabs are set before Fill; the itemName text exists only after it.
        /// </summary>
        private static T Staff<T>(T view, GameObject item, GameObject empty) where T : MyStaffAbstract
        {
            view.myPrefab = item;
            view.emptyPrefab = empty;
            Fill(view);
            Loc(view, "itemName");
            return view;
        }

        /// <summary>
        /// The five carousel slots of a shop; a slot's widgets sit in its content, which the shop hides.
        /// </summary>
        private static List<BaseListITem> Slots<T>(Transform parent, string name, ItemType type, Action<T> after = null) where T : BaseListITem
        {
            // Five slots named name plus index 0 to 4. The content child is made before Fill and
            // passed as `under`, so the slot's widgets land in the content the shop hides. The
            // optional callback runs after Fill and before localization.
            return Enumerable.Range(0, 5).Select(i =>
            {
                var item = Add<T>(name + i, parent);
                item.gameObject.AddComponent<LayoutElement>();
                item.itemType = type;
                item.content = Go("content", item.transform);
                Fill(item, item.content.transform);
                after?.Invoke(item);
                Loc(item, "nameItem");
                return (BaseListITem) item;
            }).ToList();
        }

        /// <summary>
        /// The shop's select button is the btnSelect object it toggles.
        /// </summary>
        private static GameObject Select(Component shop)
        {
            // The button object is named "_selectBoatBtn" in both shops that use it, and the
            // "selected_key" label becomes btnSelected.
            var select = Add<Button>("_selectBoatBtn", shop.transform);
            Set(shop, "_selectBoatBtn", select);
            Set(shop, "btnSelected", Label(shop.transform, "selected_key").gameObject);
            return select.gameObject;
        }

        /// <summary>
        /// SettingsUI is active from the scene's load; its content sits in the panel that shows it.
        /// </summary>
        private static SettingsUI Settings(Transform parent, Transform panel, bool inGame)
        {
            // The settings content goes inside the given panel, and Fill puts the component's
            // widgets there. inGame sets _inGame and its opposite, isMainMenu.
            var settings = Add<SettingsUI>("Settings", parent);
            var content = Go("SettingsContent", panel);
            Set(settings, "_inGame", inGame);
            Set(settings, "isMainMenu", !inGame);
            Set(settings, "_content", content);
            settings.settingsPanel = content;
            Fill(settings, content.transform);
            Label(content.transform, "sound_key");
            Label(content.transform, "first_person_key");
            Label(content.transform, "calibrate_key");
            return settings;
        }

        /// <summary>
        /// A donate grid: prices from the data, an IAP button on each buy button crediting the pack.
        /// </summary>
        private static void Donate<T>(T view, List<Catalogue.Pack> packs, params string[] names) where T : MonoBehaviour
        {
            // Fill first, because the buy buttons the loop reads are created by it.
            Fill(view);
            for (var i = 0; i < names.Length; i++)
            {
                // The same catalogue price string is used on both platforms.
                Set(view, "_priceStrings" + names[i], new PriceStrings { AndroidPrice = packs[i].Price, IOSPrice = packs[i].Price });
                var iap = Get<Button>(view, $"_buy{names[i]}Btn").gameObject.AddComponent<IAPButton>();
                iap.productId = packs[i].Id;
                // ProcessPurchase is bound by name on the view. CreateDelegate throws if the view
                // has no method with a matching signature.
                var process = (UnityAction<Product>) Delegate.CreateDelegate(typeof(UnityAction<Product>), view, "ProcessPurchase");
                iap.onPurchaseComplete.AddListener(process);
            }
        }

        /// <summary>
        /// A root camera object with the given tag, a Camera component and a RainCameraController
        /// as its _rainEffect.
        /// </summary>
        private static T Camera<T>(string name, string tag, Vector3 position = default) where T : PlayerCamera
        {
            var go = Go(name, null, position);
            go.tag = tag;
            var cam = go.AddComponent<T>();
            cam.Camera = go.AddComponent<Camera>();
            Set(cam, "_rainEffect", go.AddComponent<RainCameraController>());
            return cam;
        }

        private static T Trigger<T>(string name, float x, float sizeX, float sizeZ, Transform parent = null, float z = 0) where T : Component
        {
            // The z offset lets gate triggers sit to either side within their gate.
            var go = Go(name, parent, new Vector3(x, 0, z));
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // The height is always 4, centred on the object, so the box covers y from -2 to 2.
            // sizeX runs along x and sizeZ along z.
            box.size = new Vector3(sizeX, 4, sizeZ);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A water section: its surface is y = 0.
        /// </summary>
        private static GameObject Water(string name, float x, float length)
        {
            var water = Trigger<WaterVolume>(name, x, length, 40).gameObject;
            water.tag = "Water Volume";
            var box = water.GetComponent<BoxCollider>();
            // The collider is reset to 2 high with its centre 1 below the object, so it spans y
            // from -2 to 0.
            box.center = new Vector3(0, -1, 0);
            box.size = new Vector3(length, 2, 40);
            water.AddComponent<WaterWaves>();
            water.AddComponent<WaterFX>();
            return water;
        }

        /// <summary>
        /// Two waypoint routes (z = 4 and z = -4) down the river, for one mode list of BotManager; they end
        /// 40 m past the finish, so a bot circling its last waypoint does not cross the finish again.
        /// </summary>
        private static List<Transform> Routes(string name) => new[] { 4, -4 }.Select(z =>
        {
            // Routes are named "Route", then the mode name, then A for z = 4 or B for z = -4.
            var route = Go($"Route{name}{(z > 0 ? "A" : "B")}");
            var draw = route.AddComponent<DrawWaypoints>();
            (draw.WayColor, draw.SelectedWayColor) = (Color.white, Color.red);
            // Ten waypoints every 10 m from x = -10 to -100; with the finish at -60, the last one
            // lies 40 m past it.
            for (var i = 1; i <= 10; i++) Go("Waypoint" + i, route.transform, new Vector3(-10 * i, 0, z));
            return route.transform;
        }).ToList();
    }
}
