// Stand-in for the Unity engine: Screen, SystemInfo, Input (no keyboard or touch screen; the mouse is the Host's pointer), Handheld and related enums of a desktop player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277,
        Home = 278, End = 279, PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
        F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, RightShift = 303, LeftShift = 304, RightControl = 305,
        LeftControl = 306, RightAlt = 307, LeftAlt = 308, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Menu = 319
    }

    public sealed class Screen
    {
        /// <summary>
        /// The size starts at 1280 by 720 and changes only through SetResolution, which takes any
        /// numbers unchecked. Unity reports the real window's size.
        /// </summary>
        static int s_Width = 1280, s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }

    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class SystemInfo
    {
        static string s_DeviceId;

        /// <summary>
        /// Always "Desktop", where Unity reports the machine's model name.
        /// </summary>
        public static string deviceModel { get { return "Desktop"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

        // A stable id for this machine and user profile (like Unity's, it stays the same between runs).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId == null)
                {
                    string seed = Environment.MachineName + "|" + Environment.UserName + "|" + Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                    {
                        byte[] h = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed));
                        s_DeviceId = BitConverter.ToString(h).Replace("-", "").ToLowerInvariant();
                    }
                }
                return s_DeviceId;
            }
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    // No keyboard or touch screen is attached: no keys, no touches. The mouse is the Host's pointer
    // (HostLoop.SetPointer): its position in screen pixels and its left button (0), which reads down
    // or up for the one frame after it changed.
    public sealed class Input
    {
        internal static Vector3 s_MousePosition;
        internal static bool s_MouseDown;
        internal static int s_MouseChangedFrame = -1;

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static Touch GetTouch(int index) { throw new UnityException("Index out of bounds."); }
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button) && Time.frameCount == s_MouseChangedFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_MouseDown && Time.frameCount == s_MouseChangedFrame; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        /// <summary>
        /// Any name gives false, where Unity throws ArgumentException for a name that is no key.
        /// </summary>
        public static bool GetKeyUp(string name) { return false; }
    }

    public sealed class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (not played)");
            // Reports success though nothing plays.
            return true;
        }
    }
}
