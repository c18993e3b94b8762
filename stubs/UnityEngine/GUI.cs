// Stand-in for UnityEngine.GUI (immediate-mode drawing; state kept, nothing drawn), written from what src/ calls.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
