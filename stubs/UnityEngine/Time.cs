// Stand-in for the Unity engine API (UnityEngine): plain behaviour that lets the game's scripts run.
namespace UnityEngine
{
    /// Frame time: every host frame is Host.FrameTime of unscaled time.
    public static class Time
    {
        internal static double s_Time;
        internal static double s_RealTime;
        internal static float s_Delta;
        internal static float s_UnscaledDelta;
        internal static float s_FixedDelta = Host.FrameTime;
        internal static float s_TimeScale = 1f;

        /// Scaled seconds of this frame (the step times timeScale).
        public static float deltaTime { get { return s_Delta; } }

        /// Unscaled seconds of this frame (the step).
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }

        /// Scaled seconds of the physics step (one step per frame while timeScale > 0).
        public static float fixedDeltaTime { get { return s_FixedDelta; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        internal static void Reset()
        {
            s_Time = 0; s_RealTime = 0; s_Delta = 0f; s_UnscaledDelta = 0f;
            s_FixedDelta = Host.FrameTime; s_TimeScale = 1f;
        }
    }
}
