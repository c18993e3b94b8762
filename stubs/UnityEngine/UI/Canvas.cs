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
            if (transform.parent != null && transform.parent.InParents<Canvas>() != null)
            {
                return; // a nested canvas keeps its own layout
            }
            RectTransform rt = GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}
