/*
 * Sends this object's camera into a screen-sized ARGB32 texture made at start, exposes it to a
 * material as _MainTex, and destroys it on teardown.
 */
using UnityEngine;

public class RenderShadows : MonoBehaviour
{
    private Camera cam;
    public Material renderMaterial;
    RenderTexture rt;
    void Start()
    {
        cam = GetComponent<Camera>();
        rt = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
        cam.targetTexture = rt;
        renderMaterial.SetTexture("_MainTex", rt);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        Destroy(rt);
    }
}
