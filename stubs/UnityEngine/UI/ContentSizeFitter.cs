// Stand-in for UnityEngine.UI.ContentSizeFitter (sizes its rect to the preferred size), written from what src/ calls.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit;
        public FitMode verticalFit;

        void OnEnable()
        {
            Fit();
        }

        void LateUpdate()
        {
            Fit();
        }

        internal void Fit()
        {
            RectTransform rt = GetComponent<RectTransform>();
            if (rt == null || !enabled)
            {
                return;
            }
            // Only PreferredSize resizes the rect here; MinSize is treated like Unconstrained,
            // unlike Unity, which sizes that axis to the minimum layout size.
            if (horizontalFit == FitMode.PreferredSize)
            {
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Preferred(true));
            }
            if (verticalFit == FitMode.PreferredSize)
            {
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Preferred(false));
            }
        }

        private float Preferred(bool horizontal)
        {
            LayoutElement element = GetComponent<LayoutElement>();
            float set = element == null ? -1 : horizontal ? element.preferredWidth : element.preferredHeight;
            if (set >= 0)
            {
                return set;
            }
            Text text = GetComponent<Text>();
            if (text != null)
            {
                return horizontal ? text.preferredWidth : text.preferredHeight;
            }
            RectTransform rt = GetComponent<RectTransform>();
            return horizontal ? rt.rect.width : rt.rect.height;
        }
    }
}
