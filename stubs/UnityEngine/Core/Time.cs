// Stand-in for UnityEngine.Time: a frame is 1/60 s of game time; the host advances it.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;

        internal static int s_FrameCount;
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = FrameSeconds;

        /// <summary>
        /// Always 1/60 s times timeScale in this stub, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime
        {
            get { return FrameSeconds * s_TimeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameSeconds; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        public static float time
        {
            get { return (float)s_Time; }
        }

        // Game time without scaling: the loop runs faster than the wall clock.
        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void Advance()
        {
            s_Time += FrameSeconds * s_TimeScale;
            s_UnscaledTime += FrameSeconds;
        }

    }
}
