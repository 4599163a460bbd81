// Stand-in for Unity's Time (UnityEngine): game time advanced only by the frame loop (1/60 s a frame), scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal static double s_Time, s_Unscaled, s_FixedTime, s_LevelLoadTime;
        internal static float s_Delta, s_TimeScale = 1f, s_FixedDelta = 0.02f;
        internal static int s_FrameCount;
        internal static bool s_InFixed;

        public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
        public static double timeAsDouble { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? s_FixedDelta : s_Delta; } }
        public static float smoothDeltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        public static float fixedUnscaledDeltaTime { get { return s_FixedDelta; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float fixedDeltaTime { get { return s_FixedDelta; } set { s_FixedDelta = value > 0.0001f ? value : 0.0001f; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_FixedTime = s_LevelLoadTime = 0;
            s_Delta = 0f; s_TimeScale = 1f; s_FixedDelta = 0.02f; s_FrameCount = 0; s_InFixed = false;
        }
    }
}
