using System;
using System.Globalization;
using System.IO;
using System.Net;
using GameServer;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the game from typed commands, one a line: look, tap NAME [VALUE], key KEY, hold AXIS VALUE,
    /// tilt X Y Z, focus off|on, wait SECONDS, quit.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var saves = Environment.GetEnvironmentVariable("RAFTING_SAVES")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rafting", "saves");
            var url = Environment.GetEnvironmentVariable("RAFTING_SERVER_URL");
            Server server = null;
            if (url == null)
            {
                // No server named: run the stand-in here, unless one already listens on its port.
                url = "http://127.0.0.1:8088/rafting_api/api.php";
                try
                {
                    server = new Server(8088, Path.Combine(saves, "server-users.json"));
                    server.Start();
                }
                catch (HttpListenerException)
                {
                    server = null;
                }
            }

            Game.Setup(FindData(), saves, url);
            Game.Start();
            Game.Wait(0.1f);
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                try
                {
                    if (!Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) break;
                }
                catch (Exception e)
                {
                    Console.WriteLine($"error: {(e.InnerException ?? e).GetType().Name}: {(e.InnerException ?? e).Message}");
                }
            }
            // Closing the game disables its objects, as quitting does (the game logs out).
            EngineHost.Reset();
            server?.Stop();
        }

        private static bool Run(string[] cmd)
        {
            float F(int i) => float.Parse(cmd[i], CultureInfo.InvariantCulture);
            switch (cmd.Length == 0 ? "" : cmd[0])
            {
                case "": return true;
                case "quit": return false;
                case "look": Console.WriteLine(Game.Look()); return true;
                case "wait": Game.Wait(F(1)); return true;
                case "tap": Game.Tap(cmd[1], cmd.Length > 2 ? F(2) : 0); break;
                case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(cmd[1], true)); break;
                case "hold": EngineHost.SetAxis(cmd[1], F(2)); break;
                case "tilt": EngineHost.SetAcceleration(new Vector3(F(1), F(2), F(3))); break;
                case "focus": EngineHost.SetFocus(cmd[1] == "on"); break;
                default: throw new ArgumentException($"unknown command {cmd[0]}");
            }
            Game.Wait(0.1f);
            return true;
        }

        /// <summary>
        /// data/ of the checkout this program was built in, or of the working folder.
        /// </summary>
        private static string FindData()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "data", "catalogue.json"))) return Path.Combine(dir.FullName, "data");
            }
            return Path.GetFullPath("data");
        }
    }
}
