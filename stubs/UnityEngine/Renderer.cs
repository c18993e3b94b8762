// Stand-in for UnityEngine.Renderer (materials kept, instanced on first access of material(s); nothing is drawn), written from what src/ calls.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>
        /// This is a zero-size box at the position, while Unity's bounds enclose the drawn geometry
        /// in world space.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set
            {
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                shared[0] = value;
                instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set
            {
                shared = value ?? new Material[0];
                instanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (shared.Length == 0)
                {
                    shared = new[] { new Material(Shader.Find("Standard")) };
                    instanced = true; // already this renderer's own; no copy of it is needed
                }
                return materials[0];
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < shared.Length; i++)
                    {
                        shared[i] = shared[i] == null ? null : new Material(shared[i]);
                    }
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set => sharedMaterials = value;
        }
    }
}
