/*
 * Renders the attached camera into a screen-sized RenderTexture and copies it into a Texture2D
 * every frame. rend shows that texture as a sprite with a bottom-centre pivot.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RTShadowSprite : MonoBehaviour {

    private Camera shadowCamera;
    private RenderTexture rt;
    private Texture2D tex;
    private Sprite sprite;
    public SpriteRenderer rend;

	// Use this for initialization
	void Start () {
        shadowCamera = GetComponent<Camera>();

        rt = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);

        shadowCamera.targetTexture = rt;

        tex = new Texture2D(rt.width, rt.height);
        sprite = Sprite.Create(tex, new Rect(0, 0, rt.width, rt.height), new Vector2(0.5f, 0));
        rend.sprite = sprite;
    }

    private void Update()
    {
        // ReadPixels reads from the active RenderTexture, so rt is made active for the copy and
        // unset afterwards; Apply uploads the pixels.
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();

        RenderTexture.active = null;
    }

    void OnDestroy()
    {
        Destroy(rt);
        Destroy(tex);
    }
}
