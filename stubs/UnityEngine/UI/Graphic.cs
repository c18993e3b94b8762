// Stand-in for UnityEngine.UI.Graphic (base of UI visuals: colour, raycast target, screen rect), written from what src/ calls.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public Canvas canvas
        {
            get { return transform.InParents<Canvas>(); }
        }

        public virtual void SetNativeSize()
        {
        }

        internal bool Raycast(Vector2 screenPoint)
        {
            Canvas c = canvas;
            return enabled && raycastTarget && gameObject.activeInHierarchy && c != null && c.enabled
                && ScreenRect(rectTransform).Contains(screenPoint);
        }

        /// <summary>
        /// Builds an axis-aligned box from position, rect and lossy scale alone, ignoring rotation
        /// and any canvas camera, unlike Unity's hit test, which accounts for both.
        /// </summary>
        internal static Rect ScreenRect(RectTransform rt)
        {
            Vector3 scale = rt.lossyScale;
            Rect r = rt.rect;
            Vector3 p = rt.position;
            float x0 = p.x + r.xMin * scale.x, x1 = p.x + r.xMax * scale.x;
            float y0 = p.y + r.yMin * scale.y, y1 = p.y + r.yMax * scale.y;
            return Rect.MinMaxRect(Mathf.Min(x0, x1), Mathf.Min(y0, y1), Mathf.Max(x0, x1), Mathf.Max(y0, y1));
        }
    }
}
