/*
 * Blends a shared material's _TopColor and _BottomColor through two parallel colour arrays,
 * fadeTime seconds per step, wrapping at the end, so every renderer on that material changes.
 * Awake makes entry 0 the origin and colorIndex 1 the target; Update moves the pair along when a
 * step ends, and paused freezes the timer.
 */
using UnityEngine;

public class CycleGradient : MonoBehaviour {


    public float fadeTime = 1;

    private MeshRenderer rend;
    private Material mat;

    public Color[] topColors;
    private Color lastTopColor;
    private Color nextTopColor;
    public Color[] bottomColors;
    private Color lastBottomColor;
    private Color nextBottomColor;

    private int colorIndex = 1;
    public bool paused = false;

    float lerpTime = 0;
    float lerpCompletion = 0;

    void Awake () {
        rend = GetComponent<MeshRenderer>();

        // The object is switched off if there is no renderer, fewer than two colours, or arrays of
        // differing lengths.
        if (rend == null || topColors.Length < 2 || topColors.Length != bottomColors.Length) {
            gameObject.SetActive(false);
            return;
        }
        else {
            mat = rend.sharedMaterial;
        }

        lastTopColor = topColors[0];
        lastBottomColor = bottomColors[0];

        nextTopColor = topColors[colorIndex];
        nextBottomColor = bottomColors[colorIndex];
    }

    void Update() {

        if (paused) {
            return;
        }

        lerpTime += Time.deltaTime;

        if (lerpTime >= fadeTime) {
            
            lastTopColor = topColors[colorIndex];
            lastBottomColor = bottomColors[colorIndex];

            // With three colours the targets run 1, 2, 0, 1 and so on.
            if (colorIndex + 1 >= topColors.Length) {
                colorIndex = 0;
            }
            else {
                colorIndex++;
            }

            nextTopColor = topColors[colorIndex];
            nextBottomColor = bottomColors[colorIndex];

            lerpTime = 0;
        }
        else {

            // With fadeTime 1, after 0.25 s the colours are a quarter of the way to the target.
            lerpCompletion = lerpTime / fadeTime;

            mat.SetColor("_TopColor", Color.Lerp(lastTopColor, nextTopColor, lerpCompletion));
            mat.SetColor("_BottomColor", Color.Lerp(lastBottomColor, nextBottomColor, lerpCompletion));

        }

    }

}
