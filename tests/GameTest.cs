using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Example;
using GameServer;
using Plugins.Pollfish;
using TapjoyUnity;
using UI.Levels;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh world and save folder per test; boots the game as the example host does and plays it.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected static readonly string DataDir = FindData();
        protected readonly string Saves = Path.Combine(Path.GetTempPath(), "rafting-tests", Guid.NewGuid().ToString("N"));
        protected string ServerUrl = "http://127.0.0.1:1/rafting_api/api.php";

        /// <summary>
        /// The game server's clock (Unix seconds) once Serve has started it.
        /// </summary>
        protected long ServerTime;

        private Server _server;

        protected GameTest()
        {
            EngineHost.Reset();
            TJPlacement.ShownPlacement = null;
            NotificationManager.Sent.Clear();
            PollfishEventListener.surveyCompl = false;
            Pollfish.UserCompletes = true;
            Directory.CreateDirectory(Saves);
        }

        /// <summary>
        /// Starts the game on Saves (seed runs once PlayerPrefs can be written) and waits for the main menu.
        /// </summary>
        protected void Boot(Action seed = null)
        {
            Game.Setup(DataDir, Saves, ServerUrl);
            // The push SDK's install id is the server's user name.
            if (_server != null) PlayerPrefs.SetString("OneSignalUserId", "player");
            seed?.Invoke();
            Game.Start();
            Game.Wait(3);
        }

        /// <summary>
        /// Quits and starts again on the same saves.
        /// </summary>
        protected void Restart(Action seed = null)
        {
            EngineHost.Reset();
            Boot(seed);
        }

        /// <summary>
        /// Starts the game server stand-in for Boot: the player logged out `away` seconds before now.
        /// Returns the server's users file.
        /// </summary>
        protected string Serve(long away)
        {
            var users = Path.Combine(Saves, "server-users.json");
            ServerTime = 1_000_000 + away;
            File.WriteAllText(users, "{\"player\":1000000}");
            _server = new Server(0, users) { Clock = () => DateTimeOffset.FromUnixTimeSeconds(ServerTime) };
            _server.Start();
            ServerUrl = _server.Url;
            return users;
        }

        /// <summary>
        /// Seeds the wallet.
        /// </summary>
        protected static void Money(int gold, int silver)
        {
            PlayerPrefs.SetInt("GOLD_MONEY_KEY", gold);
            PlayerPrefs.SetInt("SILVER_MONEY_KEY", silver);
        }

        /// <summary>
        /// The save of bought boats or oars (DataBaseHelper's lines) holding these ids.
        /// </summary>
        protected static string Bought(params int[] ids) => string.Concat(ids.Select(id => $"{{\"id\":{id},\"isBought\":true}}\n"));

        protected static void Tap(string name, float value = 0)
        {
            Game.Tap(name, value);
            Game.Wait(0.1f);
        }

        protected static string Text(string name) =>
            (Game.Find(name) ?? throw new InvalidOperationException($"no active {name}")).GetComponent<Text>().text;

        protected static bool Shown(string name) => Game.Find(name) != null;

        /// <summary>
        /// The texts of every active object of that name, in scene order.
        /// </summary>
        protected static List<string> Texts(string name) => EngineHost.SceneObjects
            .Where(x => x.name == name && x.activeInHierarchy).Select(x => x.GetComponent<Text>()?.text).ToList();

        protected static int Count(string name) => EngineHost.SceneObjects.Count(x => x.name == name && x.activeInHierarchy);

        /// <summary>
        /// From the menu: the map's tile, the mode's task cell (play, or restart once raced), Play, and on
        /// until the countdown is over.
        /// </summary>
        protected void Race(int mapIndex, EnumMode mode)
        {
            Tap("LevelsBtn");
            while (Shown("_leftArrowBtn")) Tap("_leftArrowBtn");
            var group = Game.Catalogue.Levels.FindIndex(x => x.fromId <= mapIndex && mapIndex < x.toId);
            for (var i = 0; i < group; i++) Tap("_rightArrowBtn");
            Tap($"btn#{mapIndex - Game.Catalogue.Levels[group].fromId + 1}");
            var cell = $"cell_{mode}/";
            Tap(cell + new[] { "_playGameBtn", "_restartGameBtn", "_restartWinGameBtn" }.First(x => Shown(cell + x)));
            Tap("_playGameBtn");
            bool Running() => Shown("RaceTimeText") && Text("RaceTimeText") != "";
            for (var i = 0; i < 1000 && !Running(); i++) Game.Wait(Game.Frame);
            if (!Running()) throw new InvalidOperationException("the race did not start");
        }

        public void Dispose()
        {
            EngineHost.Reset();
            _server?.Stop();
            try
            {
                Directory.Delete(Saves, true);
            }
            catch (IOException)
            {
            }
        }

        private static string FindData()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "data", "catalogue.json"))) return Path.Combine(dir.FullName, "data");
            }
            throw new DirectoryNotFoundException("data/catalogue.json");
        }
    }
}
