/*
 * Replaces the MeshFilter's mesh with one quad spanning x from -1 to 1 and y from 0 to 2, so its
 * origin sits at the bottom centre. The two triangles share vertices 1 and 2, and each vertex's UV
 * is the matching texture corner.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class RTShadowMesh : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GetComponent<MeshFilter>().mesh = CreatePlaneMesh();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    Mesh CreatePlaneMesh()
    {
        Mesh mesh = new Mesh();

        Vector3[] vertices = new Vector3[4]
        {
            new Vector3(1, 2, 0),
            new Vector3(1, 0, 0),
            new Vector3(-1, 2, 0),
            new Vector3(-1, 0, 0)
        };

        Vector2[] uv = new Vector2[4]
        {
            new Vector2(1, 1),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(0, 0)
        };

        int[] triangles = new int[6]
        {
            0, 1, 2,
            2, 1, 3
        };

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;

        return mesh;
    }
}
