// Stand-in for UnityEngine.Time: the clock of the frame loop, advanced by the host's fixed step (no wall clock).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static double s_Unscaled;
        static int s_FrameCount;
        static bool s_InFixed;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = EngineHost.Step;
        static float s_Smooth = EngineHost.Step;

        // Scaled; inside FixedUpdate and the physics it is fixedDeltaTime, as in Unity.
        public static float deltaTime
        {
            get { return s_InFixed ? s_FixedDeltaTime : EngineHost.Step * s_TimeScale; }
        }

        public static float time
        {
            get { return (float)(s_InFixed ? s_FixedTime : s_Time); }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Unscaled; }
        }

        public static float smoothDeltaTime
        {
            get { return s_Smooth; }
        }

        /// <summary>
        /// Unity makes frameCount public, but this stub declares it internal.
        /// </summary>
        internal static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_Unscaled += EngineHost.Step;
            s_Time += EngineHost.Step * s_TimeScale;
            s_Smooth += (EngineHost.Step * s_TimeScale - s_Smooth) * 0.2f;
        }

        internal static void BeginFixed()
        {
            s_FixedTime += s_FixedDeltaTime;
            s_InFixed = true;
        }

        internal static void EndFixed()
        {
            s_InFixed = false;
        }

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_Unscaled = 0;
            s_FrameCount = 0;
            s_InFixed = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = s_Smooth = EngineHost.Step;
        }
    }
}
