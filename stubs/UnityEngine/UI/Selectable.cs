// Stand-in for UnityEngine.UI.Selectable (base of interactable UI controls), written from what src/ calls.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        protected bool IsInteractable()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }
    }
}
