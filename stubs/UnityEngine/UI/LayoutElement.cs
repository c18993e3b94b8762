// Stand-in for UnityEngine.UI.LayoutElement (preferred size overrides for layout), written from what src/ calls.
namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth = -1;
        public float preferredHeight = -1;
    }
}
