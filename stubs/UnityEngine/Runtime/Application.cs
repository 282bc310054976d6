// Stand-in for the Unity engine: Application (a desktop player; its folders under the user's profile) and the log callback.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static LogCallback s_LegacyLogCallback;
        [ThreadStatic] static bool s_InLog;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback a = logMessageReceived;
            LogCallback b = s_LegacyLogCallback;
            if (a == null && b == null) return;
            if (s_InLog) return;
            s_InLog = true;
            try
            {
                if (a != null) a(condition, stackTrace, type);
                if (b != null) b(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Exception] in log callback: " + e.Message);
            }
            finally
            {
                s_InLog = false;
            }
        }


        // ---- the player ----
        internal static string UserFolder(string sub)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gamehost", sub);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always "1.0", unlike Unity, which returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string bundleIdentifier { get { return "com.gamehost.client"; } }
        public static string identifier { get { return bundleIdentifier; } }
        public static string persistentDataPath { get { return UserFolder("persistent"); } }
        public static string temporaryCachePath { get { return UserFolder("cache"); } }
        public static string streamingAssetsPath { get { return UserFolder("StreamingAssets"); } }
        /// <summary>
        /// Always reports local-area reach whatever the network, unlike Unity, which reports the
        /// device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // ---- levels (scenes are not written: loading one only clears the old scene's objects) ----
        static readonly List<string> s_Levels = new List<string>();
        static string s_LoadedLevelName = "";

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        internal static int LevelIndex(string name)
        {
            int i = s_Levels.IndexOf(name);
            if (i < 0) { s_Levels.Add(name); i = s_Levels.Count - 1; }
            return i;
        }

        internal static string LevelName(int index)
        {
            return index >= 0 && index < s_Levels.Count ? s_Levels[index] : "Level" + index;
        }

        internal static void SetLoadedLevel(string name) { s_LoadedLevelName = name; }

        public static void LoadLevel(int index) { SceneLoader.Queue(LevelName(index), false); }
        public static void LoadLevel(string name) { SceneLoader.Queue(name, false); }
        public static AsyncOperation LoadLevelAsync(int index) { return SceneLoader.Queue(LevelName(index), false); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return SceneLoader.Queue(levelName, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return SceneLoader.Queue(LevelName(index), true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return SceneLoader.Queue(levelName, true); }

        // ---- outside world ----
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url + " (not opened)"); }
        /// <summary>
        /// Nothing is written, unlike Unity, which saves an image of the screen to the file.
        /// </summary>
        public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot: " + filename + " (nothing is drawn)"); }
        public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }

        // Like a player: scripts get OnApplicationQuit, PlayerPrefs are saved, the process ends.
        public static void Quit()
        {
            if (Engine.s_Quitting) return;
            Engine.s_Quitting = true;
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            Console.Out.Flush();
            Environment.Exit(0);
        }

    }
}
