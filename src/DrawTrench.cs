/*
 * While the left button is held, deactivates the GameObject of every collider on the chosen layers
 * within drawRadius of the pointer, and stamps the brush texture into a render texture bound as
 * the material's _Stencil. Start creates that texture at the main texture's size and seeds it from
 * stencil.
 */
using UnityEngine;

public class DrawTrench : MonoBehaviour {

    public LayerMask layers;

    public Material drawMaterial;
    public Texture2D stencil;
    public Texture2D brush;

    public float drawRadius = 1f;
    public float paintRadius = 100f;
    int pr2;

    Vector2 lastMousePos = Vector2.zero;
    Vector2 adjustedWorldPos = Vector2.zero;
    bool isDrawing;

    Collider2D[] brushHits;

    RenderTexture rt;

    // Use this for initialization
    void Start() {

        // The cast happens before the division, so this is integer halving: both 100 and 101 give
        // 50.
        pr2 = (int)paintRadius / 2;

        rt = new RenderTexture(drawMaterial.mainTexture.width, drawMaterial.mainTexture.height, 0);
        drawMaterial.SetTexture("_Stencil", rt);
        Graphics.Blit(stencil, rt);
    }

    // Update is called once per frame
    void Update() {

        if (Input.GetMouseButtonDown(0)) {
            isDrawing = true;
        }
        else if (Input.GetMouseButtonUp(0)) {
            isDrawing = false;
        }

        if (isDrawing) {
            lastMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            adjustedWorldPos = Camera.main.ScreenToWorldPoint(lastMousePos);

            brushHits = Physics2D.OverlapCircleAll(adjustedWorldPos, drawRadius, layers);

            for (int x = 0; x < brushHits.Length; x++) {
                // This deactivates whole GameObjects, not just their colliders.
                brushHits[x].gameObject.SetActive(false);
            }

            DrawToStencil();
        }
    }

    void DrawToStencil() {

        RaycastHit hit;
        // Stamping needs a 3D collider under the pointer whose renderer's material has a _Stencil
        // texture; otherwise nothing is drawn.
        if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
            return;
        };

        Renderer rend = hit.transform.GetComponent<Renderer>();
        if (rend == null || rend.sharedMaterial == null || rend.sharedMaterial.GetTexture("_Stencil") == null) {
            Debug.LogError("Cannot find material or stencil texture on object.");
            return;
        }

        Vector2 pixelPosition = hit.textureCoord;
        // UV is scaled to stencil pixels, so (0.5,0.25) on 512x256 becomes (256,64); with
        // paintRadius 100 the stamp rect then starts at (206,14).
        pixelPosition.x *= stencil.width;
        pixelPosition.y *= stencil.height;

        int tW = stencil.width;
        int tH = stencil.height;

        RenderTexture.active = rt;
        Matrix4x4 m = Matrix4x4.Ortho(0, tW, 0, tH, -1, 1);

        GL.LoadIdentity();
        GL.LoadProjectionMatrix(m);
        
        Graphics.DrawTexture(new Rect((int)pixelPosition.x - pr2, (int)pixelPosition.y - pr2, paintRadius, paintRadius), brush);

        RenderTexture.active = null;
    }

    void OnDestroy() {
        Destroy(rt);
    }
}
