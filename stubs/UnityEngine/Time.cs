// Stand-in for Unity's Time (UnityEngine): game time advanced only by the frame loop (1/60 s a frame), scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal const float FixedDelta = 0.02f;
        internal static double s_Time;
        internal static float s_Delta, s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static bool s_InFixed;

        public static float deltaTime { get { return s_InFixed ? FixedDelta : s_Delta; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static float fixedDeltaTime { get { return FixedDelta; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

        internal static void Reset()
        {
            s_Time = 0;
            s_Delta = 0f; s_TimeScale = 1f; s_FrameCount = 0; s_InFixed = false;
        }
    }
}
