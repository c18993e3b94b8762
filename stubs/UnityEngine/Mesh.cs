// Stand-in for UnityEngine.Mesh (vertex data kept, bounds computed), written from what src/ calls.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        /// <summary>
        /// This array and the next three are stored and returned as given, with no copy and no
        /// length or index checks. Unity copies them and rejects bad arrays, such as triangle
        /// indices past the vertex count.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set
            {
                verts = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        public void Clear()
        {
            verts = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            colors = new Color[0];
            normals = new Vector3[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }
    }
}
