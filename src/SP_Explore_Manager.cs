/*
 * Lets the player drag a sun along an arch and restyles the shadows and sky from its position.
 * Pointer events only record a viewport position; Update feeds it through UpdateSunPosition, which
 * derives shadow scale, skew and color plus the sky color, and UpdateGAFShadows applies them each
 * frame. After release, a coroutine waits and then loops a tween over that same position. Timed
 * voice clips prompt the player and mark a held high noon, and item selection swaps the shown
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class SP_Explore_Manager : MonoBehaviour
{
    public UniversalUIDrawer uiDrawer;
    public GameObject sun;
    public SpriteRenderer sky;
    public GameObject[] shadows;
    public GameObject[] sunCallouts;
    public GameObject[] swappableItems;
    GameObject currentObject;

    public Color darkestShadowColor;
    public Color lightestShadowColor;
    public Color[] skyColors;

    public Transform bottomLeft;
    Vector2 bottomLeftScreen;
    public Transform topRight;
    Vector2 topRightScreen;
    Vector2 center;
    float scaleMultiplier = 0.1f;
    public float skewMultiplier = 0.8f;
    public Vector2 minScale = new Vector2(0.1f, 0.1f);
    public Vector2 maxScale = new Vector2(1.2f, 1.2f);
    float scaleX = 1f;
    float scaleY = 1f;
    Vector2 shadowScale = Vector2.one;
    Color currentShadowColor;
    float completion;
    float shadowSkew;

    float minRotation = 100f;
    float maxRotation = 260f;
    float shadowRotation = 180f;

    bool isBeingDragged;
    bool canDragSun = true;

    float timeAtHighNoon;

    bool itsHighNoon = true;
    float highNoonTriggerThreshold = 1f;

    float sunArcRadius;
    float sunPeak;
    float sunAngle;

    Vector2 sunInitialPos;

    float sunXPos;
    float sunYPos;

    Vector2 adjustedViewportPos = new Vector2(0.5f, 0.5f);

    public VOManager vo;
    public PlayRandomSound popEffects;
    Coroutine timeout;
    Coroutine sunMoveCoroutine;
    Sequence sunTweenSequence;
    Sequence sunWiggle;
    // Start is called before the first frame update
    void Start()
    {
        currentObject = swappableItems[0];
        // Arch peak at t = 0.5, where the weights are 1/8, 3/8, 3/8, 1/8: with bottomLeft.y = 0
        // and topRight.y = 4 it is 0.975 × 4 = 3.9.
        sunPeak = GetPointOnCubicCurve(bottomLeft.position.y, topRight.position.y * 1.3f, topRight.position.y * 1.3f, bottomLeft.position.y, 0.5f);

        // Dividing by this height makes completion 0 at the base and 1 at the peak.
        sunArcRadius = (sunPeak - bottomLeft.position.y);
        center = new Vector2(bottomLeft.position.x / 2 + topRight.position.x / 2, bottomLeft.position.y);

        bottomLeftScreen = Camera.main.WorldToViewportPoint(bottomLeft.position);
        topRightScreen = Camera.main.WorldToViewportPoint(topRight.position);
        // Places the sun first so the wiggle below centres on its real start.
        UpdateSunPosition();
        sunInitialPos = sun.transform.position;

        vo.PlayClip("intro", 0f);

        sunMoveCoroutine = StartCoroutine(SunMoveTimeout());

        // Nudges the sun left and right, pauses 2 s and repeats until a press.
        sunWiggle = DOTween.Sequence();
        sunWiggle.Append(sun.transform.DOMoveX(sunInitialPos.x - 0.1f, 0.2f));
        sunWiggle.Append(sun.transform.DOMoveX(sunInitialPos.x + 0.1f, 0.4f));
        sunWiggle.Append(sun.transform.DOMoveX(sunInitialPos.x, 0.2f));
        sunWiggle.AppendInterval(2f);
        sunWiggle.SetLoops(-1);
    }

    // Update is called once per frame
    void Update()
    {
        // Also set by WaitAndTweenSun, so tweened positions take the same path as drags.
        if (isBeingDragged)
        {
            UpdateSunPosition();
        }
        UpdateGAFShadows();
        completion = (sun.transform.position.y - bottomLeft.position.y) / sunArcRadius;
        if (completion > 0.98f && !itsHighNoon)
        {
            // Time counts only while the sun stays above 98% of its height; itsHighNoon starts
            // true, so nothing plays before the sun first drops below that mark.
            timeAtHighNoon += Time.deltaTime;
            if (timeAtHighNoon >= highNoonTriggerThreshold)
            {
                itsHighNoon = true;
                if (!vo.isPlaying)
                {
                    // The int maximum is excluded, so this picks clip 1, 2 or 3.
                    string clipId = "sunhigh_" + UnityEngine.Random.Range(1, 4);
                    vo.PlayClip(clipId);
                }
            }
        }
        else if (completion < 0.98f && itsHighNoon)
        {
            itsHighNoon = false;
            timeAtHighNoon = 0;
        }
    }

    private void OnMouseDown()
    {
        if (canDragSun)
        {
            isBeingDragged = true;
        }

        // A press stops the looping tween, its pending start, the prompt timer and the wiggle.
        if (sunTweenSequence != null)
        {
            sunTweenSequence.Kill();
            sunTweenSequence = null;
        }

        if (timeout != null)
        {
            StopCoroutine(timeout);
        }

        if (sunMoveCoroutine != null)
        {
            StopCoroutine(sunMoveCoroutine);
        }

        if (sunWiggle != null)
        {
            // Completing on kill leaves the sun at the wiggle's end X, which is its start X.
            sunWiggle.Kill(true);
            sunWiggle = null;
        }
        for (int i = 0; i < sunCallouts.Length; i++)
        {
            sunCallouts[i].SetActive(false);
        }
    }
    private void OnMouseDrag()
    {
        adjustedViewportPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
    }
    private void OnMouseUp()
    {
        isBeingDragged = false;
        // Both timers restart on release: the auto tween begins after 10 s, the prompt after 15 s.
        timeout = StartCoroutine(WaitAndTweenSun());
        sunMoveCoroutine = StartCoroutine(SunMoveTimeout());
    }

    void UpdateGAFShadows()
    {
        for (int i = 0; i < shadows.Length; i++)
        {
            Renderer rend = shadows[i].GetComponent<Renderer>();
            // Negative Y flips the shadow; only its length follows the sun, while X keeps its
            // value.
            shadows[i].transform.localScale = new Vector3(shadows[i].transform.localScale.x, -shadowScale.y, 1);
            rend.material.SetColor("_Color", currentShadowColor);
            rend.material.SetFloat("_HorizontalSkew", -shadowSkew);
        }
    }
    void UpdateSunPosition()
    {
        // Maps pointer X between the corners' viewport X to 0..1: with corners at 0.1 and 0.9, a
        // pointer at 0.5 gives t = 0.5, and values outside clamp to the ends.
        float normalizedX = (adjustedViewportPos.x - bottomLeftScreen.x) / (topRightScreen.x - bottomLeftScreen.x);
        float t = Mathf.Clamp(Mathf.Lerp(0, 1, normalizedX), 0f, 1f);

        //X Position
        //Position = (1 - t)3P0 + 3(1 - t)2tP1 + 3(1 - t)t2P2 + t3P3
        sunXPos = Mathf.Clamp(GetPointOnCubicCurve(bottomLeft.position.x, bottomLeft.position.x + 2f, topRight.position.x - 2f, topRight.position.x, t), bottomLeft.position.x, topRight.position.x);
        //Y Position
        //Position = (1 - t)3P0 + 3(1 - t)2tP1 + 3(1 - t)t2P2 + t3P3
        sunYPos = Mathf.Clamp(GetPointOnCubicCurve(bottomLeft.position.y, topRight.position.y * 1.3f, topRight.position.y * 1.3f, bottomLeft.position.y, t), bottomLeft.position.y, topRight.position.y * 2);

        sun.transform.position = new Vector3(sunXPos, sunYPos, sun.transform.position.z);


        completion = (sun.transform.position.y - bottomLeft.position.y) / sunArcRadius;
        // Checking the out-of-range heights first keeps EaseOutCirc from getting completion above
        // 1, where its square root would be of a negative number.
        if (sun.transform.position.y < bottomLeft.position.y)
        {
            scaleY = maxScale.y;
            scaleX = minScale.x;
        }
        else if (sun.transform.position.y > sunPeak)
        {
            scaleY = minScale.y;
            scaleX = maxScale.x;
        }
        else
        {
            // -EaseOutCirc(c) is 1 - sqrt(1 - c²), so shadows stay long until the sun is high: c =
            // 0.6 gives 0.2 and scaleY = Lerp(1.2, 0.1, 0.2) = 0.98.
            scaleY = Mathf.Lerp(maxScale.y, minScale.y, -EaseOutCirc(completion));
            scaleX = Mathf.Lerp(minScale.x, maxScale.x, completion);
        }

        shadowScale = new Vector2(scaleX, scaleY);

        shadowSkew = (sun.transform.position.x - center.x) * skewMultiplier;

        // The ratio is 1 at the longest shadow, so long shadows are lightest and short ones
        // darkest.
        currentShadowColor = Color.Lerp(darkestShadowColor, lightestShadowColor, shadowScale.y / maxScale.y);

        float tsr = (sun.transform.position.x - bottomLeft.position.x) / (topRight.position.x - bottomLeft.position.x);
        shadowRotation = Mathf.Lerp(maxRotation, minRotation, tsr);

        // Blends neighbouring sky colors: with 3 colors step is 0.5, so tsky = 0.75 gives 1.5, a
        // half blend of colors 1 and 2; at tsky = 1 both indices are the last.
        if (skyColors.Length > 1)
        {
            float tsky = Mathf.Lerp(0, 1, (sun.transform.position.x - bottomLeft.position.x) / (topRight.position.x - bottomLeft.position.x));
            float step = 1f / (skyColors.Length - 1);
            sky.color = Color.Lerp(skyColors[(int)Mathf.Floor(tsky / step)], skyColors[(int)Mathf.Ceil(tsky / step)], ((tsky / step)) % 1);
        }
    }

    public void SelectGAFObject(GameObject selectedObject)
    {
        ScreenshotManager.Instance.TakeScreenshot(false);

        for (int i = 0; i < swappableItems.Length; i++)
        {
            swappableItems[i].SetActive(false);
        }


        currentObject = selectedObject;
        currentObject.SetActive(true);
        foreach (Transform child in uiDrawer.drawerContent.transform)
        {
            child.gameObject.SetActive(true);
        }
        popEffects.Play();
    }

    /// <summary>
    /// Cubic Bézier on one axis; the third term is 3·p2·t²(1 - t).
    /// </summary>
    float GetPointOnCubicCurve(float p0, float p1, float p2, float p3, float t)
    {
        //Position = (1 - t)3P0 + 3(1 - t)2tP1 + 3(1 - t)t2P2 + t3P3
        return p0 * Mathf.Pow(1 - t, 3) + (3 * p1 * t * Mathf.Pow(1 - t, 2)) + (3 * p2 * (Mathf.Pow(t, 2) - Mathf.Pow(t, 3))) + p3 * Mathf.Pow(t, 3);
    }

    float EaseOutCirc(float t)
    {
        return Mathf.Sqrt(1 - (t * t)) - 1;
    }

    /// <summary>
    /// After 10 s untouched, sets isBeingDragged so Update follows a looping tween of
    /// adjustedViewportPos: to the right corner in time proportional to the remaining distance, to
    /// the left corner over 25 s, then back to the start. From X = 0.4 the legs take 15, 25 and 10
    /// s; the target Y of 1 does not affect the sun.
    /// </summary>
    IEnumerator WaitAndTweenSun()
    {
        if (sunTweenSequence != null)
        {
            sunTweenSequence.Kill();
            sunTweenSequence = null;
        }
        yield return new WaitForSeconds(10f);
        isBeingDragged = true;
        float duration = 25f;
        float partialTime = duration * (1 - adjustedViewportPos.x);
        Vector2 startPos = adjustedViewportPos;
        sunTweenSequence = DOTween.Sequence();
        sunTweenSequence.SetLoops(-1);
        sunTweenSequence.Append(DOTween.To(() => adjustedViewportPos, x => adjustedViewportPos = x, new Vector2(topRightScreen.x, 1f), partialTime).SetEase(Ease.OutSine));
        sunTweenSequence.Append(DOTween.To(() => adjustedViewportPos, x => adjustedViewportPos = x, new Vector2(bottomLeftScreen.x, 1f), duration).SetEase(Ease.InOutSine));
        sunTweenSequence.Append(DOTween.To(() => adjustedViewportPos, x => adjustedViewportPos = x, startPos, duration - partialTime).SetEase(Ease.InSine));
    }

    /// <summary>
    /// Plays the sun prompt once after 15 s unless a press stops it first.
    /// </summary>
    IEnumerator SunMoveTimeout()
    {
        yield return new WaitForSeconds(15f);
        vo.PlayClip("sun_prompt", 1f, false);
    }
}
