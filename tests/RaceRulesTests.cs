/*
 * Holds the shared test moves and the tests of race rules. Play writes saves in the format the
 * game reads, one JSON record per line appended to a PlayerPrefs key, so several maps or result
 * sets can be seeded in one boot. It also finds scene objects, places the boat, and steps
 * simulated time until a condition holds. RaceRulesTests uses these to check rewards, stored best
 * results, map unlocking, penalties, capsizing and bot waypoint steps.
 */
using System.Linq;
using Enums;
using Example;
using Models;
using Serialized;
using UI.Levels;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>
    /// Saves as the game writes them, and the race moves every race test makes.
    /// </summary>
    public static class Play
    {
        /// <summary>
        /// A map's progress save: bought, every mode open, `done` modes completed up to `place`.
        /// </summary>
        public static void SeedMap(int id, RacePlace? place = null, params EnumMode[] done)
        {
            // Single throws unless exactly one catalogue map has this id.
            var map = Game.Catalogue.Maps.Single(x => x.Id == id);
            var state = new MapState
            {
                Id = id, IsBought = true,
                MapModeComplete = map.MapTasks.Select(t => new MapModeState
                {
                    EnumMode = t.EnumMode, IsOpened = true, IsCompleted = done.Contains(t.EnumMode),
                    PricePlaces = t.Places.Select(p => new PricePlaceState { Place = p.Place, IsCompleted = done.Contains(t.EnumMode) && p.Place == place }).ToList()
                }).ToList()
            };
            // Appends a line rather than replacing the value, so successive calls seed several
            // maps.
            PlayerPrefs.SetString("BOUGHT_MAP_KEY", PlayerPrefs.GetString("BOUGHT_MAP_KEY", "") + JsonUtility.ToJson(state) + "\n");
        }

        /// <summary>
        /// Appends one line of race results per call, in the same way as SeedMap.
        /// </summary>
        public static void SeedRaces(int mapId, params RaceInfo[] infos) => PlayerPrefs.SetString("RACE_INFO_KEY",
            PlayerPrefs.GetString("RACE_INFO_KEY", "") + JsonUtility.ToJson(new RaceInfoState { raceId = mapId, info = infos }) + "\n");

        public static RaceInfo Info(EnumMode mode, RacePlace place, float time, int silver = 0, int gold = 0) =>
            new RaceInfo { enumMode = mode, place = place, timeSec = time, silverReward = silver, goldReward = gold };

        /// <summary>
        /// FindGameObjectWithTag returns null when no boat exists yet, which the loading test
        /// relies on.
        /// </summary>
        public static GameObject Boat => GameObject.FindGameObjectWithTag("Boat");

        /// <summary>
        /// Any scene object of that name, shown or not.
        /// </summary>
        public static GameObject Obj(string name) => EngineHost.SceneObjects.First(x => x.name == name);

        /// <summary>
        /// Throws through Obj when the name is absent; returns null when the object lacks the
        /// component.
        /// </summary>
        public static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();

        public static void Put(Vector3 position) => Boat.transform.position = position;

        /// <summary>
        /// Paddles forward (or waits, without paddling) until `done`, at most `seconds`.
        /// </summary>
        public static void Until(System.Func<bool> done, float seconds = 60, bool paddle = true)
        {
            // The loop checks done before each frame and stops after `seconds` of frames. The axis
            // is released before asserting, so a failure never leaves the boat paddling.
            EngineHost.SetAxis("Vertical", paddle ? 1 : 0);
            for (var t = 0f; t < seconds && !done(); t += Game.Frame) Game.Wait(Game.Frame);
            EngineHost.SetAxis("Vertical", 0);
            Assert.True(done(), "not reached in time");
            Game.Wait(Game.Frame);
        }

        /// <summary>
        /// Results are taken as shown once the next button exists.
        /// </summary>
        public static bool Over() => Game.Find("_nextBtn") != null;

        /// <summary>
        /// Reads the audio helper's private _audioSource; returns null when no clip is set.
        /// </summary>
        public static string Sound() => Game.Get<AudioSource>(Helpers.AudioHelper.Instance, "_audioSource").clip?.name;
    }

    public class RaceRulesTests : GameTest
    {
        [Fact]
        public void RewardPaysOnlyTheBetterPlace()
        {
            // Silver is seeded as the completed place for ParallelSprint. The first finish pays 1
            // gold and 130 silver, and later wins pay nothing, giving 20 + 1 and 1000 + 130.
            Boot(() => SeedMap(0, RacePlace.Silver, EnumMode.ParallelSprint));
            Race(0, EnumMode.ParallelSprint);
            Until(Over);
            Assert.Equal(("1", "130"), (Text("_goldRewardText"), Text("_silverRewardText")));
            Tap("_replayBtn");
            Until(Over);
            Assert.False(Shown("reward_key"));
            Tap("_replayBtn");
            // Idling 12 s still wins, but the stored record for ParallelSprint is Silver.
            Game.Wait(12);
            Until(Over);
            Assert.True(Shown("win_key"));
            Assert.Contains(Helpers.RaceInfoHelper.Instance.RaceInfos[0], x => x.enumMode == EnumMode.ParallelSprint && x.place == RacePlace.Silver);
            Assert.False(Shown("reward_key"));
            Assert.Equal((21, 1130), (Static.Data.Instance.CurrentGoldMoney, Static.Data.Instance.CurrentSilverMoney));
            Restart(() =>
            {
                SeedMap(0);
                // With the second LongRace place removed from the catalogue, a win is still
                // recorded.
                Game.Catalogue.Maps[0].MapTasks.Single(t => t.EnumMode == EnumMode.LongRace).Places.RemoveAt(1);
            });
            Race(0, EnumMode.LongRace);
            Until(Over);
            Assert.True(Shown("win_key"));
            Assert.Contains(Helpers.RaceInfoHelper.Instance.RaceInfos[0], x => x.enumMode == EnumMode.LongRace);
        }

        [Fact]
        public void RodeoPaysOnlyTheGain()
        {
            Boot(() =>
            {
                SeedMap(0);
                // A stored rodeo record of 2 silver and 10 gold makes this run pay only 3 silver
                // and no gold, for 1000 + 3.
                SeedRaces(0, Info(EnumMode.Rodeo, RacePlace.Gold, 40, 2, 10));
            });
            Race(0, EnumMode.Rodeo);
            Until(Over);
            Assert.Equal("3", Text("_silverRewardText"));
            Assert.False(Shown("_goldRewardParrent"));
            Assert.Equal((20, 1003), (Static.Data.Instance.CurrentGoldMoney, Static.Data.Instance.CurrentSilverMoney));
        }

        [Fact]
        public void BestResultsAreKeptAndReadBack()
        {
            Boot();
            var helper = Helpers.RaceInfoHelper.Instance;
            helper.AddRaceInfo(Info(EnumMode.LongRace, RacePlace.Gold, 40, 300, 3), 0);
            helper.AddRaceInfo(Info(EnumMode.LongRace, RacePlace.Gold, 45, 500, 5), 0);
            helper.AddRaceInfo(Info(EnumMode.LongRace, RacePlace.Gold, 35, 100, 1), 0);
            helper.AddRaceInfo(Info(EnumMode.LongRace, RacePlace.Silver, 50, 150), 0);
            helper.AddRaceInfo(Info(EnumMode.Rodeo, RacePlace.Gold, 90, 7), 1);
            helper.AddRaceInfo(Info(EnumMode.Rodeo, RacePlace.Gold, 95, 9, 10), 1);
            Restart();
            // The LongRace Gold row keeps 35 s from the third call but 300 and 3 from the first;
            // the 45 s call is dropped, and Silver keeps its own row. The Rodeo row keeps 90 s but
            // takes 9 and 10 from the later call. Restart proves the rows were saved.
            string Row(RaceInfo x) => $"{x.enumMode} {x.place} {x.timeSec} {x.silverReward} {x.goldReward}";
            Assert.Equal(new[] { "LongRace Gold 35 300 3", "LongRace Silver 50 150 0" }, Helpers.RaceInfoHelper.Instance.RaceInfos[0].Select(Row));
            Assert.Equal(new[] { "Rodeo Gold 90 9 10" }, Helpers.RaceInfoHelper.Instance.RaceInfos[1].Select(Row));
        }

        [Fact]
        public void MapsOpenInTurnOnceTheEarlierAreComplete()
        {
            // Marks every task of a map as completed with Gold.
            void Done(int map) => SeedMap(map, RacePlace.Gold, Game.Catalogue.Maps[map].MapTasks.Select(t => t.EnumMode).ToArray());
            Boot(() =>
            {
                Done(0);
                Done(1);
                SeedMap(2, RacePlace.Gold, EnumMode.Qualification, EnumMode.CuttedSlalom1);
            });
            Tap("LevelsBtn");
            Tap("_rightArrowBtn");
            Tap("btn#1");
            // While map 2 is only partly done, the first button after paging right shows a locked
            // map. Once map 2 is done, it opens Qualification but keeps LongRace locked; the
            // second button opens only after map 3 is done too.
            Assert.True(Shown("cell_Qualification/lockGameBtn"));
            Restart(() => Done(2));
            Tap("LevelsBtn");
            Tap("_rightArrowBtn");
            Tap("btn#1");
            Assert.True(Shown("cell_Qualification/_playGameBtn"));
            Assert.True(Shown("cell_LongRace/lockGameBtn"));
            Tap("btn#2");
            Assert.True(Shown("cell_Qualification/lockGameBtn"));
            Restart(() => Done(3));
            Tap("LevelsBtn");
            Tap("_rightArrowBtn");
            Tap("btn#2");
            Assert.True(Shown("cell_Qualification/_playGameBtn"));
        }

        [Fact]
        public void PenaltyInCutSlalomIsThreeSeconds()
        {
            Boot(() => SeedMap(0));
            Race(0, EnumMode.CuttedSlalom1);
            var before = UI.GameLevel.RaceInfoView.GetRaceValues().RaceTime;
            // The placement misses a cut-slalom gate, so one frame later the time is the old time
            // plus 3 s and one frame.
            Put(new Vector3(-22.5f, 0, 6));
            Game.Wait(Game.Frame);
            Assert.Equal(before + 3 + Game.Frame, UI.GameLevel.RaceInfoView.GetRaceValues().RaceTime, 3);
            Assert.Equal("+ 3 s penalty", Text("_penaltyText"));
        }

        [Fact]
        public void CapsizeWarnsThenLosesAfterThirtySeconds()
        {
            Boot();
            Race(0, EnumMode.Qualification);
            void Roll(float x)
            {
                Boat.transform.rotation = Quaternion.Euler(x, 0, 0);
                Game.Wait(0.1f);
            }
            // Each Roll waits 0.1 s. The red screen is off at 7.4 s and on at 8.4 s after
            // capsizing, and its countdown reads "10" at 20.3 s.
            Roll(180);
            Assert.Equal("Capsized! Roll back up", Text("_warningTxt"));
            Game.Wait(7.3f);
            Assert.False(Shown("redScreen"));
            Game.Wait(1);
            Assert.True(Shown("redScreen"));
            Assert.False(Shown("countDownTxt"));
            Game.Wait(11.9f);
            Assert.Equal("10", Text("countDownTxt"));
            // Righting the boat clears the warning, red screen and countdown.
            Roll(0);
            Assert.False(Shown("_warningTxt") || Shown("redScreen") || Shown("countDownTxt"));
            Roll(180);
            Game.Wait(29.4f);
            // Upside down again, there is no result at 29.5 s; the loss appears within 5 s after
            // 30.5 s.
            Assert.False(Shown("_nextBtn"));
            Game.Wait(1);
            Until(Over, 5, paddle: false);
            Assert.Equal("Race lost", Text("lose_key"));
        }

        [Fact]
        public void BotStepsToTheNextWaypointOnePerStepUpToTheLast()
        {
            Boot();
            Race(0, EnumMode.Qualification);
            var bot = EngineHost.SceneObjects.Single(x => x.CompareTag("Bot"));
            var controller = EngineHost.SceneObjects.Single(x => x.name == "Bot(Clone)").GetComponent<Bots.BotController>();
            int Step(float x, float z = 4)
            {
                bot.transform.position = new Vector3(x, 0, z);
                Game.Wait(Game.Frame);
                return Game.Get<int>(controller, "_moveIndex");
            }
            Assert.Equal(0, Game.Get<int>(controller, "_moveIndex"));
            // The bot's private _moveIndex rises by one per frame when it is placed past
            // waypoints: 1, then 2, then only 3 at x = -105. After another second at that spot it
            // reads 9.
            Assert.Equal(1, Step(-12, 10));
            Assert.Equal(2, Step(-25));
            Assert.Equal(3, Step(-105));
            Game.Wait(1);
            Assert.Equal(9, Step(-105));
        }
    }
}
