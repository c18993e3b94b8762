// Stand-in for UnityEngine.Collider (3D touch physics), written from what src/ calls.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;

        internal abstract bool Raycast(Ray ray, float max, out RaycastHit hit);
    }
}
