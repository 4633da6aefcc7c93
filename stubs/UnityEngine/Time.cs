// Stand-in for the Unity engine's Time: the clock the host's frame loop advances (deltaTime is the
// frame's time scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        static double s_time;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)s_time; }
        }

        public static double timeAsDouble
        {
            get { return s_time; }
        }

        /// <summary>The clock starts anew with each scene.</summary>
        public static float timeSinceLevelLoad
        {
            get { return (float)s_time; }
        }

        public static int renderedFrameCount
        {
            get { return frameCount; }
        }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime * timeScale;
            s_time += deltaTime;
        }

        /// <summary>A scene loads with the clock at its start, as in a new run of the game.</summary>
        internal static void Reset()
        {
            s_time = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = 0f;
        }
    }
}
