/*
 * Plays the game end to end through its own UI and checks what the player would see: the map list,
 * loading, race start, steering, rules, bots, results, pause, settings, ads, localization and
 * scene effects. Each test boots the game, often with a lambda that seeds PlayerPrefs or edits the
 * catalogue. It then taps named controls, drives input through EngineHost axes and acceleration,
 * and advances simulated time with Game.Wait or the Play.Until helper. Finally it asserts on label
 * text, visibility, scene objects and stored values. Saves are seeded in the same line-per-record
 * JSON form that Play writes.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Boats;
using Enums;
using Example;
using Helpers;
using Localization;
using Serialized;
using TapjoyUnity;
using UI.Levels;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class RacePlayTests : GameTest
    {
        /// <summary>
        /// Reads the race clock label as MM:SS, with minutes from the first two characters and
        /// seconds from index 3 onward, so "01:05" gives 1 * 60 + 5 = 65.
        /// </summary>
        private static int Seconds() => int.Parse(Text("RaceTimeText")[..2]) * 60 + int.Parse(Text("RaceTimeText")[3..]);

        [Fact]
        public void SingleMapView()
        {
            Boot(() =>
            {
                // Qualification is recorded as Gold in 27 s with 200 silver and 2 gold; Info takes
                // silver before gold, which is why the detail view shows "2" for gold and "200"
                // for silver.
                SeedRaces(0, Info(EnumMode.Qualification, RacePlace.Gold, 27, 200, 2), Info(EnumMode.Qualification, RacePlace.Silver, 38), Info(EnumMode.LongRace, RacePlace.Gold, 31));
                // With only 5 energy, pressing play opens the add-energy dialog instead of the
                // loading view.
                PlayerPrefs.SetInt("ENERGY_KEY", 5);
            });
            Tap("LevelsBtn");
            Tap("cell_Qualification/_restartGameBtn");
            Assert.Equal("Quiet Creek", Text("_mapTitle"));
            Assert.Equal("Goal: Qualification", Text("_modeTitle"));
            Assert.Equal("00:27", Text("_maxTime#1"));
            Assert.False(Shown("_maxTime#2"));
            Assert.Equal(("2", "200"), (Text("_goldRewardValue"), Text("_silverRewardValue")));
            Assert.False(Shown("_goldRewardValue#2"));
            Tap("_playGameBtn");
            Assert.True(Shown("add_energy_key"));
            Assert.False(Shown("LoadLevelView"));
        }

        [Fact]
        public void Loading()
        {
            Boot();
            Tap("LevelsBtn");
            Tap("cell_Qualification/_playGameBtn");
            Game.Tap("_playGameBtn");
            var loaded = new System.Collections.Generic.List<string>();
            var bar = Game.Find("_progressImage").GetComponent<UnityEngine.UI.Image>();
            // The handler is attached after play is pressed but before any time passes, so it sees
            // every bundle load. It records the progress bar fill at that moment, formatted with
            // the invariant culture so the decimal point does not depend on the machine's locale.
            Services.AssetBundleManager.Instance.OnAssetBundleLoaded += (bundle, type) =>
                loaded.Add($"{bundle.name} {type} {bar.fillAmount.ToString("0.0", CultureInfo.InvariantCulture)}");
            Assert.Equal("map_0_name", Text("_mapNameTxt"));
            // No boat exists until the bundles have loaded.
            Assert.Null(Boat);
            Game.Wait(0.1f);
            // Bundles load in the order map, boat, oar, and the bar fills by 0.1 with each one.
            Assert.Equal(new[] { "map_creek Map 0.1", "boat_raft Boat 0.2", "oar_wood Oar 0.3" }, loaded);
            Assert.NotNull(Boat);
        }

        [Fact]
        public void RaceStart()
        {
            Boot(() =>
            {
                // Boat key 2 selects the kayak and oar key 1 the alloy oar; rain weather on every
                // map-0 weather entry should start the rain effect on the third-person camera.
                PlayerPrefs.SetInt("CURRENT_BOAT_KEY", 2);
                PlayerPrefs.SetInt("CURRENT_OAR_KEY", 1);
                Game.Catalogue.Maps[0].Weather.ForEach(x => x.WeatherType = WeatherType.Rain);
            });
            Tap("LevelsBtn");
            Tap("cell_Qualification/_playGameBtn");
            Tap("_playGameBtn");
            Assert.Equal("boat_kayak(Clone)", Boat.name);
            var rafter = Boat.GetComponentsInChildren<Transform>(true).Where(x => x.gameObject.activeInHierarchy).Select(x => x.name).ToList();
            // Intersect keeps the order of the first sequence, so the expected order follows the
            // boat's hierarchy. In the kayak only UpLegs stays active among the rafter's leg
            // parts, and only the chosen oar is shown.
            Assert.Equal(new[] { "oar_alloy", "UpLegs" }, rafter.Intersect(new[] { "Foots", "Legs", "UpLegs" }.Concat(Game.Catalogue.Oars.Select(x => x.AssetBundleName))));
            Assert.True(Shown("ThirdPersonCamera"));
            Assert.False(Shown("FirstPersonCamera"));
            Assert.True(Get<RainCameraController>("ThirdPersonCamera").IsPlaying);
            Assert.Equal("3", Text("CountDownViewText"));
            // Starting the race leaves 90 energy.
            Assert.Equal(90, EnergyHelper.GetCurrentEnergy());
            EngineHost.SetAxis("Vertical", 1);
            Game.Wait(2);
            // Paddling during the countdown does not move the boat.
            Assert.Equal(0, Boat.transform.position.x);
            Game.Wait(2.5f);
            Assert.Equal("00:01", Text("RaceTimeText"));
            // After 4.5 s the clock reads one second and the boat has moved toward negative x, the
            // direction races run in.
            Assert.True(Boat.transform.position.x < 0);
        }

        [Fact]
        public void RaftControl()
        {
            // Stored setting with AccZero 0.3, read by the boat when tilting shifts its centre of
            // mass.
            Boot(() => PlayerPrefs.SetString("SETTINGS_KEY", JsonUtility.ToJson(new Static.Settings { AccZero = 0.3f })));
            Race(0, EnumMode.Qualification);
            var body = Boat.GetComponent<Rigidbody>();
            var start = Boat.GetComponent<BoatSimulator>()._startSenterOfMass;
            EngineHost.SetAxis("Vertical", 1);
            Game.Wait(2);
            Assert.True(Boat.transform.position.x < -0.5f);
            EngineHost.SetAxis("Vertical", 0);
            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.SetAcceleration(new Vector3(0, 0, -0.3f));
            Game.Wait(1);
            Assert.True(Boat.transform.eulerAngles.y > 5);
            // With AccZero 0.3, a z tilt of -0.3 leaves the centre of mass where it started.
            Assert.Equal(0, (start - body.centerOfMass).magnitude, 3);
            EngineHost.SetAcceleration(new Vector3(0, 0, 0.7f));
            Game.Wait(0.1f);
            // A z tilt of 0.7 moves the centre of mass 0.25 along x.
            Assert.Equal(0.25f, body.centerOfMass.x - start.x, 3);
            EngineHost.SetAxis("Horizontal", 0);
            // Every axis is released and velocity cleared, so any further motion comes from the
            // water, not from paddling.
            body.velocity = Vector3.zero;
            Put(new Vector3(-25, 0, 0));
            Game.Wait(2);
            Assert.True(Boat.transform.position.x < -25.5f);
            body.velocity = Vector3.zero;
            Put(new Vector3(-50, 0, 1.5f));
            Game.Wait(2);
            // At z = 1.5 the boat drifts sideways past z = 1.6 without input.
            Assert.True(Boat.transform.position.z > 1.6f);
        }

        [Fact]
        public void RaceRules()
        {
            Boot(() => SeedMap(0));
            Race(0, EnumMode.Rodeo);
            // Until paddles forward until the first gate disappears, which happens when it is
            // passed; that plays the checkpoint sound and counts 1 in the rodeo silver counter.
            Until(() => !Shown("Gate1"));
            Assert.Equal("_checkpointPassSound", Sound());
            Assert.Equal("1", Text("RodeoSilverText"));
            // Jumps past the second gate instead of going through it, which should add a 10 s
            // penalty.
            Put(new Vector3(-20, 0, 16));
            var time = Seconds();
            Until(() => !Shown("Gate2"));
            Assert.Equal("+ 10 s penalty", Text("_penaltyText"));
            // The clock gains the 10 s penalty plus up to 3 s of real race time spent paddling.
            Assert.InRange(Seconds() - time, 10, 13);
            Put(new Vector3(-40, 0, 0));
            Until(Over);
            Assert.Equal("3", Text("RodeoSilverText"));
            Assert.Equal("10", Text("RodeoGoldText"));
        }

        [Fact]
        public void Bots()
        {
            Boot(() => SeedMap(0));
            Race(0, EnumMode.LongRace);
            // Bots are found by tag among all scene objects. This long race has exactly the raft
            // and canoe bots, with wood and alloy oars.
            var bots = EngineHost.SceneObjects.Where(x => x.CompareTag("Bot")).ToList();
            Assert.Equal(new[] { "boat_raft(Clone)", "boat_canoe(Clone)" }, bots.Select(x => x.name));
            Assert.Equal(new[] { "oar_wood", "oar_alloy" }, bots.Select(b => b.GetComponentsInChildren<Renderer>().First(r => r.gameObject.activeSelf && r.name.StartsWith("oar")).name));
            // A huge mass holds the second bot still while the first moves on.
            bots[1].GetComponent<Rigidbody>().mass = 1e9f;
            Game.Wait(6);
            // After 6 s the free bot keeps to the z = 4 line and is past x = -5. The pinned bot
            // still sits exactly on a waypoint position.
            Assert.InRange(bots[0].transform.position.z, 3.9f, 4.1f);
            Assert.True(bots[0].transform.position.x < -5);
            Assert.Contains(bots[1].transform.position, EngineHost.SceneObjects.Where(x => x.name.StartsWith("Waypoint")).Select(x => x.transform.position));
            bots[1].GetComponent<Rigidbody>().mass = 1;
            // Once the mass is restored, the player paddles to the finish, which pays 80 silver.
            Until(Over);
            Assert.Equal("80", Text("_silverRewardText"));
            Tap("_replayBtn");
            // The replay starts with no paddling for 130 s, so both bots finish first and the
            // player ends third.
            Game.Wait(130);
            Until(Over);
            Assert.Equal(3, UI.GameLevel.RaceInfoView.GetRaceValues().RacePlace);
            Assert.True(Shown("FinishCamera"));
        }

        [Fact]
        public void FinishAndResults()
        {
            Boot();
            Race(0, EnumMode.Qualification);
            // Crossing the finish switches from the third-person camera to the finish camera.
            Until(() => Shown("FinishCamera"));
            Assert.False(Shown("ThirdPersonCamera"));
            // The results appear within 5 s of the finish camera without further paddling.
            Until(Over, 5, paddle: false);
            Assert.Equal("You made it!", Text("win_key"));
            Assert.Equal("2", Text("_goldRewardText"));
            Assert.Equal("200", Text("_silverRewardText"));
            // The 2 gold and 200 silver from this win are already added to the player's money.
            Assert.Equal((22, 1200), (Static.Data.Instance.CurrentGoldMoney, Static.Data.Instance.CurrentSilverMoney));
            Tap("_replayBtn");
            // Replay first shows one video ad, then restarts the countdown; the second race has
            // taken energy down to 80.
            Assert.Equal(new[] { "video" }, EngineHost.ShownAds);
            Assert.Equal("3", Text("CountDownViewText"));
            Assert.Equal(80, EnergyHelper.GetCurrentEnergy());
            // Idling 30 s before paddling makes this run a loss.
            Game.Wait(30);
            Until(Over);
            Assert.True(Shown("lose_key"));
            Tap("_replayBtn");
            Until(Over);
            // A second win on the same place gives no reward.
            Assert.False(Shown("reward_key"));
            var time = Text("_timeValueText");
            Tap("_nextBtn");
            Game.Wait(2);
            Assert.True(Shown("MyBoats"));
            Restart();
            Tap("LevelsBtn");
            Assert.True(Shown("cell_Qualification/_restartWinGameBtn"));
            // After a restart, the map list marks Qualification as won, shows the time of the last
            // win, and opens LongRace. Gold stays at 22, so the reward was saved.
            Assert.Equal(time, Text("cell_Qualification/_currentTimeTxt"));
            Assert.True(Shown("cell_LongRace/_playGameBtn"));
            Assert.Equal(22, Static.Data.Instance.CurrentGoldMoney);
        }

        [Fact]
        public void PauseAndResume()
        {
            Boot();
            Race(0, EnumMode.Qualification);
            // Waits up to 5 s for the water sound so the test can check that pause stops it.
            Until(() => Get<AudioSource>("_littleWaterSound").isPlaying, 5);
            Tap("PauseButton");
            var time = Text("RaceTimeText");
            var x = Boat.transform.position.x;
            Game.Wait(3);
            Assert.True(Shown("pause_key"));
            // During 3 s of pause the clock and the boat's x position do not change.
            Assert.Equal(time, Text("RaceTimeText"));
            Assert.Equal(x, Boat.transform.position.x);
            Assert.False(Get<AudioSource>("_littleWaterSound").isPlaying);
            Tap("ResumeButton");
            Game.Wait(2);
            Assert.False(Shown("pause_key"));
            Assert.NotEqual(time, Text("RaceTimeText"));
            Assert.True(Get<AudioSource>("_littleWaterSound").isPlaying);
        }

        [Fact]
        public void Settings()
        {
            Boot();
            Race(0, EnumMode.Qualification);
            Tap("PauseButton");
            // The slider tap leaves the global audio volume at 0.4.
            Tap("soundSlider", 4);
            Assert.Equal(0.4f, AudioListener.volume, 3);
            Tap("isFpTgl");
            Assert.True(Shown("FirstPersonCamera"));
            Assert.False(Shown("ThirdPersonCamera"));
            // The device is tilted to z = -0.37 before calibrating, so calibration must bring the
            // reported z to zero.
            EngineHost.SetAcceleration(new Vector3(0, 0, -0.37f));
            Tap("_startCalibrationBtn");
            Tap("_calibrateBtn");
            Assert.Equal(0f, InputHelper.Accelerate.z, 3);
            Tap("ResumeButton");
            // Resuming hides the calibration controls.
            Assert.False(Shown("_calibrateBtn"));
            Tap("PauseButton");
            Tap("_closeBtn");
            Assert.True(Shown("soundSlider"));
            var saved = DataBaseHelper.GetSettings();
            // All three changes are written to the settings save; the stored AccZero is 0.37 for a
            // raw tilt of -0.37.
            Assert.Equal((0.4f, true, 0.37f), (saved.SoundRate, saved.IsFirstPerson, saved.AccZero));
        }

        [Fact]
        public void AdsAndSurveys()
        {
            Boot(() => PlayerPrefs.SetInt("ENERGY_KEY", 5));
            Tap("_addEnergyBtn");
            Tap("_getFreeBtn");
            // The free-energy offer takes energy from 5 to 65.
            Assert.Equal(65, EnergyHelper.GetCurrentEnergy());
            Tap("_closeBtn");
            AdsHelper.Instance.AdsRewardStatus = AdsRewardStatus.Gold;
            Plugins.Pollfish.Pollfish.UserCompletes = false;
            // Survey rewards are set to pay gold. The unfinished survey leaves gold at 20, and the
            // finished one adds 6.
            AdsHelper.Instance.OnShowInterview();
            Game.Wait(0.1f);
            Assert.Equal("20", Text("_goldMoneyTxt"));
            Plugins.Pollfish.Pollfish.UserCompletes = true;
            AdsHelper.Instance.OnShowInterview();
            Game.Wait(0.1f);
            Assert.Equal("26", Text("_goldMoneyTxt"));
            // Each further offer adds gold: the ads button adds 2, and the agreed ads dialog adds
            // 3, for 31 in all.
            Tap("_showAbsButton");
            Assert.Equal("28", Text("_goldMoneyTxt"));
            Tap("_offerWallBtn");
            Assert.Equal("Offerwall", TJPlacement.ShownPlacement);
            Tap("AdsDialogBtn");
            Tap("_agreeBtn");
            Assert.Equal("31", Text("_goldMoneyTxt"));
        }

        [Fact]
        public void Localization()
        {
            var culture = CultureInfo.CurrentUICulture;
            // The UI culture is swapped only around Boot and restored in finally, so a failure
            // cannot leave later tests running in Russian.
            CultureInfo.CurrentUICulture = new CultureInfo("ru");
            try
            {
                Boot();
                Assert.Equal("Бурная вода", Text("title_key"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
            var copy = Path.Combine(Saves, "StreamingAssets");
            Directory.CreateDirectory(copy);
            // Engine paths point at an empty streaming-assets copy first, so reading finds no
            // English items.
            EngineHost.SetPaths(Saves, copy);
            var loc = LocalizationHelper.Instance;
            loc.ReadFromFile();
            Assert.Empty(loc.LanguageJsonToWriteEn.Items);
            foreach (var f in Directory.GetFiles(Path.Combine(DataDir, "StreamingAssets"))) File.Copy(f, Path.Combine(copy, Path.GetFileName(f)));
            loc.ReadFromFile();
            // After copying the data files, the test reads them, runs the duplicate pass, saves
            // and reads back.
            loc.DublicateKeys();
            loc.SaveToJson();
            loc.ReadFromFile();
            // After the round trip the Russian list holds the English value for title_key and has
            // as many items as the English list.
            Assert.Contains(loc.LanguageJsonToWriteRu.Items, x => x.Key == "title_key" && x.Value == "White water");
            Assert.Equal(loc.LanguageJsonToWriteEn.Items.Count, loc.LanguageJsonToWriteRu.Items.Count);
        }

        [Fact]
        public void SceneEffects()
        {
            // Fog on every map-0 weather entry should give a solid-colour camera background and no
            // rain.
            Boot(() => Game.Catalogue.Maps[0].Weather.ForEach(x => x.WeatherType = WeatherType.Fog));
            Race(0, EnumMode.Qualification);
            Assert.Equal(CameraClearFlags.SolidColor, Get<Camera>("ThirdPersonCamera").clearFlags);
            Assert.NotEqual(default, Get<Camera>("ThirdPersonCamera").backgroundColor);
            Assert.False(Get<RainCameraController>("ThirdPersonCamera").IsPlaying);
            Assert.Equal(0.05f, Shader.GetGlobalFloat("_ParalaxStrength"));
            Assert.Equal(10f, Shader.GetGlobalFloat("_Terrain_CameraDistanceBlendFactor"));
            Assert.False(Get<ParticleSystem>("Splash").isPlaying);
            Assert.False(Shown("Water2/water_fx"));
            Until(() => Get<AudioSource>("_highWaterSound").isPlaying);
            Assert.False(Get<AudioSource>("_littleWaterSound").isPlaying);
            // Passing x = -46 switches water volumes: Water2's buoyancy volume is enabled,
            // Water1's collider is disabled, and Water2's effects appear.
            Until(() => Boat.transform.position.x < -46);
            Assert.True(Get<Water_Buoyancy.Scripts.WaterVolume>("Water2").enabled);
            Assert.False(Get<BoxCollider>("Water1").enabled);
            Assert.True(Shown("Water2/water_fx"));
            Assert.Equal(1f, Get<Renderer>("FrogBody").sharedMaterial.GetFloat("_Fade"), 1);
            Assert.Equal(15f, Obj("Frog").transform.localEulerAngles.y, 1);
            // The rain object is expected 1 unit ahead of the boat on x, within one decimal.
            Assert.Equal(Boat.transform.position.x + 1, Obj("Rain").transform.position.x, 1);
            // Dropping the boat 1 unit starts the splash particles.
            Put(Boat.transform.position - Vector3.up);
            Game.Wait(0.1f);
            Assert.True(Get<ParticleSystem>("Splash").isPlaying);
        }

        [Fact]
        public void UnderwaterRafterOarAndRowSound()
        {
            Boot(() =>
            {
                PlayerPrefs.SetInt("CURRENT_OAR_KEY", 3);
                PlayerPrefs.SetString("SETTINGS_KEY", JsonUtility.ToJson(new Static.Settings { IsFirstPerson = true }));
            });
            Tap("MyBoatsBtn");
            // Oar key 3 shows only the double oar on the rafter preview.
            Assert.Equal(new[] { "oar_double" }, Obj("RafterPreview").transform.Cast<Transform>().Where(x => x.gameObject.activeSelf).Select(x => x.name));
            Tap("MerchLevelsBtn");
            Tap("cell_Qualification/_playGameBtn");
            Tap("_playGameBtn");
            Game.Wait(4);
            Assert.False(RenderSettings.fog);
            Assert.NotEqual("_rowSound", Sound());
            EngineHost.SetAxis("Vertical", 1);
            Game.Wait(1.1f);
            // After 1.1 s of paddling the rowing sound is the current clip.
            Assert.Equal("_rowSound", Sound());
            Boat.transform.rotation = Quaternion.Euler(180, 0, 0);
            Game.Wait(0.1f);
            // Turning the boat upside down turns on fog with a positive density, and the
            // first-person camera clears to a solid colour.
            Assert.True(RenderSettings.fog);
            Assert.True(RenderSettings.fogDensity > 0);
            Assert.Equal(CameraClearFlags.SolidColor, Get<Camera>("FirstPersonCamera").clearFlags);
        }

        [Fact]
        public void DevelopmentScripts()
        {
            Boot();
            Race(0, EnumMode.Qualification);
            // The inactive Dev object is switched on so its scripts run during the race.
            Obj("Dev").SetActive(true);
            EngineHost.SetAxis("Vertical", 1);
            Game.Wait(0.1f);
            Assert.Equal(1, Get<Animator>("Animator").GetInteger("state"));
            Assert.Equal(1f, Get<Animator>("BikeAnimator").GetFloat("Vertical"));
            Obj("RippleTarget").transform.position = new Vector3(1, 2, 3);
            Game.Wait(1.5f);
            var ripple = Get<Renderer>("ShaderTest").material;
            Assert.Equal(new Vector4(1, 2, 3, 0), ripple.GetVector("_RipplePosition1"));
            // The ripple shader receives the target position. Its _Timer0 reads about 1.5 after
            // 1.5 s, then drops back to between 0.4 and 0.7 a second later instead of growing.
            Assert.InRange(ripple.GetFloat("_Timer0"), 1.5f, 1.7f);
            Game.Wait(1);
            Assert.InRange(ripple.GetFloat("_Timer0"), 0.4f, 0.7f);
            Tap("PauseButton");
            Tap("PauseBtn");
            Assert.Equal(Color.red, Get<UnityEngine.UI.Button>("PlayBtn").image.color);
            Tap("UpdateArrow1");
            Assert.Equal(1, Get<Animator>("animator").GetInteger("state"));
            var route = Get<DrawWaypoints>("RouteSlalomA");
            EngineHost.DrawGizmos(route.gameObject);
            // Drawing the slalom route's gizmos records 8 * 9 + 9 = 81 lines, including a white
            // segment near the start and a red one from x = -90 to -100.
            Assert.Equal(8 * 9 + 9, EngineHost.GizmoLines.Count);
            Assert.Contains((new Vector3(-10, 0, 4), new Vector3(-20, 0, 4), Color.white), EngineHost.GizmoLines);
            Assert.Contains((new Vector3(-90, 0, 4), new Vector3(-100, 0, 4), Color.red), EngineHost.GizmoLines);
        }
    }
}
