// Stand-in for UnityEngine.Time (the simulated clock stepped by StandIn.Host), written from what src/ calls.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta, unscaledTime;
        internal static bool inFixed;

        public static float time { get; internal set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => unscaledTime;

        internal static void Reset()
        {
            time = unscaledTime = frameDelta = 0f;
            fixedDeltaTime = 0.02f;
            inFixed = false;
        }
    }
}
