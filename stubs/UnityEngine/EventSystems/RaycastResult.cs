// Stand-in for UnityEngine.EventSystems.RaycastResult (what a pointer is over), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;

        public bool isValid
        {
            get { return gameObject != null; }
        }
    }
}
