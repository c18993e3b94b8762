// Stand-in for UnityEngine.Debug (messages recorded in StandIn.Host.Log), written from what src/ calls.
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Record("Log", message);
        public static void LogWarning(object message) => Host.Record("Warning", message);
        public static void LogError(object message) => Host.Record("Error", message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
    }
}
