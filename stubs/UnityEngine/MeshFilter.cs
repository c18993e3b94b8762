// Stand-in for UnityEngine.MeshFilter (holds the mesh), written from what src/ calls.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get => sharedMesh ??= new Mesh();
            set => sharedMesh = value;
        }
    }
}
