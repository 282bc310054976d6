// Stand-in for the game's servers: starts the center (account) server and the game server on
// loopback, with the ports of appsettings.json or the command line (--centerPort, --gamePort, --host).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary> When this server opened (unix seconds): the server list's open time, seasons count from it. </summary>
        public static readonly long OpenTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static void Main(string[] args)
        {
            Settings settings = Settings.Load(args);
            Tables.Init(settings.resources);
            Console.WriteLine("tables: " + (Tables.Root.Length == 0 ? "(none found)" : Tables.Root));
            new CenterServer(settings).Start(settings.host, settings.centerPort);
            new GameServerStub(settings).Start(settings.host, settings.gamePort);
            Console.WriteLine("Game server stand-in running; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
