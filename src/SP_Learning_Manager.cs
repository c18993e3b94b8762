/*
 * Runs the same sun-drag mechanic over a series of learning scenes, tinting each scene's objects
 * and a single shadow material from the sun's position. While isBeingDragged is set, LateUpdate
 * recomputes the sun state and pushes it to the current scene. SwitchScenes cross-fades to the
 * next scene over 0.7 s, syncing it to the current sun first and blocking drags meanwhile.
 * Coroutines play timed voice prompts, and drawer selections activate objects with sound effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering;

public class SP_Learning_Manager : MonoBehaviour
{
    public UniversalUIDrawer uiDrawer;
    [SerializeField] Camera cam;
    public GameObject sun;
    public SpriteRenderer sky;
    public Material shadowMaterial;


    public ShadowPlayLearning_Scene[] learningScenes;
    int currentSceneIndex;
    public AnimationCurve sceneCurve;

    public Color sunsetTintColor;
    public Color lightestShadowColor;
    public Color darkestShadowColor;
    public Color[] skyColors;

    public Transform bottomLeft;
    Vector2 bottomLeftScreen;
    public Transform topRight;
    Vector2 topRightScreen;
    Vector2 center;
    float skewMultiplier = 0.8f;
    Vector2 minScale = new Vector2(0.1f, 0.1f);
    Vector2 maxScale = new Vector2(1.2f, 1.2f);
    float scaleX = 1f;
    float scaleY = 1f;
    Vector2 shadowScale = Vector2.one;
    Color currentShadowColor;
    Color currentEnvironmentColor;
    float completion;
    float shadowSkew;

    bool isBeingDragged;
    bool canDragSun = true;

    float sunArcRadius;
    float sunPeak;
    float sunAngle;

    Vector2 sunInitialPos;
    float sunXPos;
    float sunYPos;
    Vector2 adjustedViewportPos = new Vector2(0.5f, 0.5f);

    AudioSource source;
    Coroutine timeout;
    Sequence sunTweenSequence;

    public GameObject[] sunCallouts;

    Sequence sunWiggle;
    public VOManager vo;
    Coroutine sceneTimeoutCoroutine;
    int questionsAsked = 0;
    public PlayRandomSound popOnEffects;
    public PlayRandomSound popOffEffects;

    /// <summary>
    /// Reads the scene at currentSceneIndex, which changes only once a transition has finished.
    /// </summary>
    ShadowPlayLearning_Scene currentScene
    {
        get { return learningScenes[currentSceneIndex]; }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Arch peak at t = 0.5 and the base-to-peak height, which scale completion to 0..1.
        sunPeak = GetPointOnCubicCurve(bottomLeft.position.y, topRight.position.y * 1.3f, topRight.position.y * 1.3f, bottomLeft.position.y, 0.5f);

        sunArcRadius = (sunPeak - bottomLeft.position.y);
        center = new Vector2(bottomLeft.position.x / 2 + topRight.position.x / 2, bottomLeft.position.y);

        bottomLeftScreen = cam.WorldToViewportPoint(bottomLeft.position);
        topRightScreen = cam.WorldToViewportPoint(topRight.position);
        // Computed before the scene setup below, so the first scene starts with colors and shadows
        // matching the sun's default position.
        UpdateSunPosition();

        //Scene UI setup
        for (int i = 1; i < learningScenes.Length; i++)
        {
            learningScenes[i].gameObject.SetActive(false);
        }

        currentSceneIndex = 0;
        // The first scene gets its drawer entries, a reset, a 0.7 s entrance and the current sun
        // styling.
        currentScene.AddUIObjects(uiDrawer.drawerContent);
        currentScene.ResetSceneObjects();
        currentScene.SceneEnter(0.7f);
        currentScene.UpdateObjects(currentEnvironmentColor);
        UpdateShadowMaterial(currentShadowColor, shadowSkew);
        currentScene.UpdateShadows(-shadowScale.y);

        sunInitialPos = sun.transform.position;

        source = GetComponent<AudioSource>();

        sunWiggle = DOTween.Sequence();
        sunWiggle.Append(sun.transform.DOMoveX(sunInitialPos.x - 0.1f, 0.2f));
        sunWiggle.Append(sun.transform.DOMoveX(sunInitialPos.x + 0.1f, 0.4f));
        sunWiggle.Append(sun.transform.DOMoveX(sunInitialPos.x, 0.2f));
        sunWiggle.AppendInterval(2f);
        sunWiggle.SetLoops(-1);

        vo.PlayClip("intro", 0f);
        // Voice prompts: two questions at 15 s and 30 s, and the arrow prompt every 40 s.
        StartCoroutine(AskQuestion());
        sceneTimeoutCoroutine = StartCoroutine(NextSceneTimeout());
    }

    private void LateUpdate()
    {
        // Only while dragged or auto-tweened is the sun state recomputed and pushed to the current
        // scene's objects, material and shadows.
        if (isBeingDragged)
        {
            UpdateSunPosition();
            currentScene.UpdateObjects(currentEnvironmentColor);
            UpdateShadowMaterial(currentShadowColor, shadowSkew);
            currentScene.UpdateShadows(-shadowScale.y);
        }
    }

    public void NextScene()
    {
        // canDragSun is false during a transition, so calls within its 0.7 s are ignored.
        if (!canDragSun)
        {
            return;
        }

        // Wraps round: with 3 scenes, index 2 moves to 0.
        var newSceneIndex = (currentSceneIndex + 1) % learningScenes.Length;
        if (sceneTimeoutCoroutine != null)
        {
            StopCoroutine(sceneTimeoutCoroutine);
        }
        // Any scene change restarts the 40 s arrow prompt.
        sceneTimeoutCoroutine = StartCoroutine(NextSceneTimeout());
        StartCoroutine(SwitchScenes(newSceneIndex));
    }

    IEnumerator SwitchScenes(int nextSceneIndex)
    {
        ShadowPlayLearning_Scene oldScene = currentScene;
        ShadowPlayLearning_Scene newScene = learningScenes[nextSceneIndex];
        newScene.gameObject.SetActive(true);
        // The new scene is reset and styled for the current sun before it fades in, so it matches
        // the outgoing one.
        newScene.ResetSceneObjects();

        newScene.UpdateObjects(currentEnvironmentColor);
        UpdateShadowMaterial(currentShadowColor, shadowSkew);
        newScene.UpdateShadows(-shadowScale.y);
        oldScene.ResetUIObjects();
        newScene.AddUIObjects(uiDrawer.drawerContent);

        // Switching cancels a pending or running auto tween, so the sun stays put.
        if (timeout != null)
        {
            StopCoroutine(timeout);
        }
        if (sunTweenSequence != null)
        {
            sunTweenSequence.Kill();
            sunTweenSequence = null;
        }

        // With both flags cleared, presses cannot start a drag and LateUpdate stops updating the
        // outgoing scene until the fade ends.
        canDragSun = false;
        isBeingDragged = false;
        oldScene.SceneExit(0.7f);
        newScene.SceneEnter(0.7f);
        yield return new WaitForSeconds(0.7f);
        // After the 0.7 s fade, the old scene is reset and hidden before the index moves.
        oldScene.ResetSceneObjects();
        oldScene.gameObject.SetActive(false);

        currentSceneIndex = nextSceneIndex;
        canDragSun = true;

        // The new scene's name serves as its voice clip id.
        vo.PlayClip(newScene.sceneName);
    }

    private void OnMouseDown()
    {
        if (canDragSun)
        {
            isBeingDragged = true;
        }

        // The press also stops the auto tween, its pending start and the wiggle.
        if (sunTweenSequence != null)
        {
            sunTweenSequence.Kill();
            sunTweenSequence = null;
        }

        if (timeout != null)
        {
            StopCoroutine(timeout);
        }
        if (sunWiggle != null)
        {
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
        // Only records the pointer; LateUpdate applies it while dragging.
        adjustedViewportPos = cam.ScreenToViewportPoint(Input.mousePosition);
    }
    private void OnMouseUp()
    {
        isBeingDragged = false;
        // WaitAndTweenSun takes over the sun after 10 s without a touch.
        timeout = StartCoroutine(WaitAndTweenSun());
    }

    void UpdateSunPosition()
    {
        // Maps pointer X between the corners' viewport X to a 0..1 parameter for both arch curves.
        float normalizedX = (adjustedViewportPos.x - bottomLeftScreen.x) / (topRightScreen.x - bottomLeftScreen.x);
        float t = Mathf.Clamp(Mathf.Lerp(0, 1, normalizedX), 0f, 1f);

        //X Position
        //Position = (1 - t)3P0 + 3(1 - t)2tP1 + 3(1 - t)t2P2 + t3P3
        sunXPos = Mathf.Clamp(
            GetPointOnCubicCurve(bottomLeft.position.x, bottomLeft.position.x + 2f, topRight.position.x - 2f, topRight.position.x, t),
            bottomLeft.position.x,
            topRight.position.x);
        //Y Position
        //Position = (1 - t)3P0 + 3(1 - t)2tP1 + 3(1 - t)t2P2 + t3P3
        sunYPos = Mathf.Clamp(
            GetPointOnCubicCurve(bottomLeft.position.y, topRight.position.y * 1.3f, topRight.position.y * 1.3f, bottomLeft.position.y, t),
            bottomLeft.position.y,
            topRight.position.y * 2);

        sun.transform.position = new Vector3(sunXPos, sunYPos, sun.transform.position.z);


        completion = (sun.transform.position.y - bottomLeft.position.y) / sunArcRadius;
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
            // 1 - sqrt(1 - c²) keeps the shadow long until the sun is high; the branches above
            // keep completion at most 1 so the root stays defined.
            scaleY = Mathf.Lerp(maxScale.y, minScale.y, -EaseOutCirc(completion));
            scaleX = Mathf.Lerp(minScale.x, maxScale.x, completion);
        }

        shadowScale = new Vector2(scaleX, scaleY);

        // Offset from the arch center: 2 units right with multiplier 0.8 gives 1.6.
        shadowSkew = (sun.transform.position.x - center.x) * skewMultiplier;

        currentShadowColor = new Color(0f, 0f, 0f, maxScale.y - shadowScale.y);
        // Long shadows (ratio 1) take the lightest color, short ones the darkest.
        currentShadowColor = Color.Lerp(darkestShadowColor, lightestShadowColor, shadowScale.y / maxScale.y);

        if (skyColors.Length > 1)
        {
            // Picks two neighbouring sky colors by the sun's X fraction and blends by the
            // remainder: 4 colors give steps of 1/3, so tsky = 0.5 gives 1.5, a half blend of
            // colors 1 and 2.
            float tsky = Mathf.Lerp(0, 1, (sun.transform.position.x - bottomLeft.position.x) / (topRight.position.x - bottomLeft.position.x));
            float step = 1f / (skyColors.Length - 1);
            sky.color = Color.Lerp(skyColors[(int)Mathf.Floor(tsky / step)], skyColors[(int)Mathf.Ceil(tsky / step)], ((tsky / step)) % 1);
        }

        // A low sun tints objects toward sunsetTintColor: at the longest shadow the ratio is 1 and
        // the tint is full, at the peak it is 0.1/1.2 ≈ 0.08.
        currentEnvironmentColor = Color.Lerp(Color.white, sunsetTintColor, shadowScale.y / maxScale.y);
    }

    void UpdateShadowMaterial(Color shadowColor, float shadowSkew)
    {
        // Every renderer using this material instance picks up the color and negated skew
        // together.
        shadowMaterial.SetColor("_Color", shadowColor);
        shadowMaterial.SetFloat("_HorizontalSkew", -shadowSkew);
    }

    public void SelectSprite(GameObject selectedSprite)
    {
        selectedSprite.SetActive(true);

        // Counts active drawer entries after the selection; the drawer closes when exactly one is
        // active.
        int count = 0;
        foreach (Transform child in uiDrawer.drawerContent.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                count++;
            }
        }

        if (count == 1)
        {
            uiDrawer.CloseDrawer();
        }

        popOnEffects.Play();
    }

    public void SelectSceneObject(GameObject selectedUIOption)
    {
        selectedUIOption.SetActive(true);
        popOffEffects.Play();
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
    /// After 10 s untouched, drives the sun through a looping tween of adjustedViewportPos: to the
    /// right corner in 25 × (1 - X) s, to the left over 25 s, then back to the start; X = 0.2 gives
    /// legs of 20, 25 and 5 s.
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
    /// The first run plays the shadow question and reschedules itself; the second plays the sun
    /// question and stops, so the clips come 15 s and 30 s after start.
    /// </summary>
    IEnumerator AskQuestion()
    {
        yield return new WaitForSeconds(15f);
        if (questionsAsked == 0)
        {
            questionsAsked++;
            vo.PlayClip("q_shadow", 0.5f, false);
            StartCoroutine(AskQuestion());
        }
        else
        {
            vo.PlayClip("q_sun", 0.5f, false);
        }
    }

    /// <summary>
    /// Repeats every 40 s indefinitely, storing each new run so NextScene can stop the current one
    /// and restart the count.
    /// </summary>
    IEnumerator NextSceneTimeout()
    {
        yield return new WaitForSeconds(40f);
        vo.PlayClip("to_arrow", 0.5f, false);
        sceneTimeoutCoroutine = StartCoroutine(NextSceneTimeout());
    }
}
