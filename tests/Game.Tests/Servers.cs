using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using GameServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The server stand-in, started once in this process on the ports the shipped Config names, and
    /// the Host started as its own process per run, as the README's start command does.
    /// </summary>
    public sealed class Servers
    {
        static Servers started;

        public readonly Settings settings;
        public readonly CenterServer center;
        public readonly GameServerStub game;

        Servers()
        {
            settings = Settings.Load(new string[0]);
            // The runs start from a new role in the city, which the new-player guide would lead; the
            // server reports its groups done (VersionTests turns this off for the guide's own runs).
            settings.newPlayer["guideDone"] = 1;
            Tables.Init(settings.resources);
            center = new CenterServer(settings);
            center.Start(settings.host, settings.centerPort);
            game = new GameServerStub(settings);
            game.Start(settings.host, settings.gamePort);
        }

        public static Servers Start()
        {
            if (started == null)
            {
                started = new Servers();
            }
            return started;
        }

        /// <summary>
        /// Runs the Host with these commands (one a line) in a fresh user folder (PlayerPrefs, the
        /// saved account) unless one is given, and returns what it printed.
        /// </summary>
        public static string RunHost(string commands, string home = null)
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            string host = Path.Combine(root, "Host", "bin", configuration, "net10.0", "Host.dll");
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + host + "\"");
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.Environment["HOME"] = home ?? NewHome();
            StringBuilder output = new StringBuilder();
            using (Process process = Process.Start(start))
            {
                process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                process.StandardInput.Write(commands.Replace("\r", string.Empty) + "\nquit\n");
                process.StandardInput.Close();
                if (!process.WaitForExit(180000))
                {
                    process.Kill(true);
                }
                process.WaitForExit();
            }
            lock (output)
            {
                return output.ToString();
            }
        }

        /// <summary>A new device account: the server from the list, a role of this name, the main city.</summary>
        public static string ToCity(string roleName)
        {
            return "wait 8\n" +
                "click UI Root/GameLoginWindow/Btn_ChangeSever\nwait 2\n" +
                "click UI Root/SeverListWindow/ServerGrid/server2147483646\nwait 1\n" +
                "click UI Root/GameLoginWindow/Btn_Login\nwait 4\n" +
                "type UI Root/CreateRoleWindow/Ipt_InputName " + roleName + "\n" +
                "click UI Root/CreateRoleWindow/Btn_Begin\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n";
        }

        public static string NewHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            return home;
        }
    }
}
