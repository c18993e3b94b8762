// Stand-in for UnityEngine.Camera (settings kept; point conversions from the camera's position, size and Screen; nothing is rendered), written from what src/ calls.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? fixedAspect;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// If no enabled camera is tagged MainCamera, this returns the first enabled camera found;
        /// Unity returns null in that case.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    first ??= c;
                }
                return first;
            }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        public float aspect
        {
            get
            {
                if (fixedAspect.HasValue) return fixedAspect.Value;
                Rect r = pixelRect;
                return r.width / r.height;
            }
            set => fixedAspect = value;
        }

        float HalfHeight(float distance) => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        /// <summary>
        /// Only the camera's position is applied here, and the view always looks along +z; Unity
        /// also applies the camera's rotation, so results differ for a rotated camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            return transform.position + new Vector3((p.x * 2f - 1f) * h * aspect, (p.y * 2f - 1f) * h, p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = p - transform.position;
            float h = HalfHeight(l.z);
            return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3(p.x * r.width + r.x, p.y * r.height + r.y, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));

        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(origin, orthographic ? new Vector3(0f, 0f, 1f) : (origin - transform.position).normalized);
        }
    }
}
