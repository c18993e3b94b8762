// Stand-in for UnityEngine.Canvas (a screen-space root that spans the screen in pixels), written from what src/ calls.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : MonoBehaviour
    {
        void Awake()
        {
            FitScreen();
        }

        void Update()
        {
            FitScreen();
        }

        private void FitScreen()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent<Canvas>() != null)
                {
                    return;
                }
            }
            RectTransform rt = GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}
