// Stand-in for UnityEngine.TextMesh (text and look kept; nothing is drawn), written from what src/ calls.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }
}
