// Stand-in of the game's server: runs GameServer.Server until killed. Arguments: [port] [users JSON file].
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8088;
            string usersPath = args.Length > 1 ? args[1] : "gameserver-users.json";
            var server = new Server(port, usersPath);
            server.Start();
            Console.WriteLine($"Game server stand-in listening on {server.Url}, users in {usersPath}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
