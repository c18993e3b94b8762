/*
 * Counts trigger entries as units of water and moves and scales the fill art between its empty and
 * full poses. It fires onFill once when waterTargetLevel is reached, and ResetWaterLevel fires
 * onReset and empties the bucket.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bucket : MonoBehaviour {
    public float waterTargetLevel = 100f;
    public float waterLevel;
    float percentFull;

    public GameObject waterFillArt;
    public Vector2 waterArtEmptyPos;
    public Vector2 waterArtFullPos;
    public Vector2 waterScaleEmpty;
    public Vector2 waterScaleFull;

    public UnityEvent onFill;
    bool full = false;

    public bool isFull {
        get {
            return full;
        }
    }
    public float currentWaterLevel {
        get {
            return percentFull;
        }
    }

    public UnityEvent onReset;

    void Start() {
        // An unset (zero) scale falls back to the art's current scale, so leaving both unset keeps
        // the scale fixed.
        if (waterScaleEmpty == Vector2.zero) {
            waterScaleEmpty = waterFillArt.transform.localScale;
        }
        if (waterScaleFull == Vector2.zero) {
            waterScaleFull = waterFillArt.transform.localScale;
        }

        ResetWaterLevel();
    }

    public void ResetWaterLevel() {
        onReset.Invoke();

        waterLevel = 0f;
        percentFull = 0f;
        full = false;

        waterFillArt.transform.localPosition = waterArtEmptyPos;
        waterFillArt.transform.localScale = waterScaleEmpty;
    }

    void OnTriggerEnter2D(Collider2D other) {

        if (full) {
            return;
        }

        waterLevel += 1;
        // Each entry adds 1, so with a target of 100, after 25 entries percentFull is 0.25 and the
        // art sits a quarter of the way along.
        percentFull = waterLevel / waterTargetLevel;

        waterFillArt.transform.localPosition = Vector2.Lerp(waterArtEmptyPos, waterArtFullPos, percentFull);
        waterFillArt.transform.localScale = Vector2.Lerp(waterScaleEmpty, waterScaleFull, percentFull);

        if (waterLevel >= waterTargetLevel) {
            full = true;
            onFill.Invoke();
        }
    }
}
