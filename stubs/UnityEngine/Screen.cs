// Stand-in for UnityEngine.Screen (size and dpi set by StandIn.Host.SetScreen), written from what src/ calls.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
        public static float dpi { get; internal set; } = 160f;
    }
}
