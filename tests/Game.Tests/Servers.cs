using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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
        /// saved account) unless one is given, and returns what it printed. With next, once the Host
        /// has printed all the commands print, it goes on with the commands next makes from that
        /// output (as a player reads the screen before the next move).
        /// </summary>
        public static string RunHost(string commands, string home = null, Func<string, string> next = null)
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
                Stopwatch clock = Stopwatch.StartNew();
                process.StandardInput.Write(commands.Replace("\r", string.Empty) + "\n");
                if (next != null)
                {
                    // The Host echoes each command ("> ..."): the echo of a last "wait 0" follows all the commands printed.
                    int echoes = commands.Split('\n').Count(line => line.Trim().Length > 0 && !line.Trim().StartsWith("#")) + 1;
                    process.StandardInput.Write("wait 0\n");
                    process.StandardInput.Flush();
                    string shown = string.Empty;
                    while (Regex.Matches(shown, "^> ", RegexOptions.Multiline).Count < echoes && !process.HasExited && clock.ElapsedMilliseconds < 180000)
                    {
                        Thread.Sleep(100);
                        lock (output) shown = output.ToString();
                    }
                    process.StandardInput.Write(next(shown).Replace("\r", string.Empty) + "\n");
                }
                process.StandardInput.Write("quit\n");
                process.StandardInput.Close();
                if (!process.WaitForExit((int)Math.Max(0, 180000 - clock.ElapsedMilliseconds)))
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
