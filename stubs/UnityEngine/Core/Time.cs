// Stand-in for the Unity engine: Time, advanced by the Host's frame loop.
using System.Diagnostics;

namespace UnityEngine
{
    public sealed class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime;
        static float s_TimeScale = 1f;
        static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// fixedTime gives the same value as time in this stub, unlike Unity, where it advances in
        /// whole fixedDeltaTime steps of the fixed update loop.
        /// </summary>
        public static float fixedTime { get { return s_Time; } }
        public static float fixedDeltaTime { get; set; }
        public static float maximumDeltaTime { get; set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        static Time()
        {
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }

        internal static void BeginFrame(float dt)
        {
            if (dt > maximumDeltaTime) dt = maximumDeltaTime;
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_UnscaledTime += dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

    }
}
