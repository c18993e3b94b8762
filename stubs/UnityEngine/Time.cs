// Stand-in for UnityEngine.Time (the simulated clock stepped by StandIn.Host), written from what src/ calls.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta, fixedTimeNow;
        internal static bool inFixed;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta * timeScale;
        public static float unscaledDeltaTime => frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => fixedTimeNow;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount => StandIn.Host.Frame;
        internal static float levelLoadTime;

        internal static void Reset()
        {
            time = unscaledTime = frameDelta = fixedTimeNow = levelLoadTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            inFixed = false;
        }
    }
}
