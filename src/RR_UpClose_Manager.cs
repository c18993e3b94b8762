/*
 * Runs the surface challenge. Each round moves to the next terrain shape in turn and offers one
 * random slow, medium and fast RampSurface on the three choice buttons. Choosing a surface applies
 * its material and a SurfaceEffector2D force scale. Putt then swings the putter and, after half a
 * second, releases the ball with an impulse. Update ends the run when the ball has been slow for
 * over a second past the three-second mark, or when it falls below y -20. ChangeHoleStatus marks a
 * hole: a hole leads to a new challenge, and a miss to a retry on the same surfaces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ferr;

public class RR_UpClose_Manager : MonoBehaviour
{
    public GameObject spawnPoint;

    public Ferr2DT_PathTerrain[] surfaceShapes;
    public Ferr2DT_PathTerrain[] surfaceBackgrounds;


    public BigPressyButton[] choiceButtons;
    public GameObject[] choiceCallouts;

    public BigPressyButton puttButton;
    public GameObject puttCallout;

    public RampSurface defaultSurface;
    public RampSurface[] slowSurfaces;
    public RampSurface[] mediumSurfaces;
    public RampSurface[] fastSurfaces;
    public float slowDrag = 0.2f;
    public float mediumDrag = 0.075f;
    /// <summary>
    /// These three become the effector's forceScale for choices 0, 1 and 2. That order lines up
    /// because currentSurfaces is filled slow, medium, fast.
    /// </summary>
    public float fastDrag;

    public AreaEffector2D dragZone;

    public GAF.Core.GAFMovieClip putter;
    public Rigidbody2D ball;
    public bool isInHole;
    public int ballLayer;
    public int holeLayer;

    public Vector2 puttForce;

    private float minimumVelocity = 0.1f;
    private float roundEndDelay = 1.0f;
    private float testDuration = 0;
    private float timeUnderMinimumVelocity = 0;
    private float minimumTestDuration = 3;
    private bool isTestingObject = false;
    private int currentSurfaceShape;

    private List<RampSurface> currentSurfaces;

    int currentSurfaceIndex;
    Transform hole;

    public VOManager vo;
    public PlayRandomSound popOnEffect;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // The ball stays kinematic until the putt, so it rests at the spawn point.
        ball.isKinematic = true;
        yield return new WaitForEndOfFrame();

        vo.PlayClip("intro", 0, true);
        NewSurfaceChallenge();
    }

    // Update is called once per frame
    void Update()
    {
        if (isTestingObject)
        {
            testDuration += Time.deltaTime;
            // The kinematic check keeps the half-second putter delay from counting as time spent
            // slow.
            if (ball.velocity.x < minimumVelocity && !ball.isKinematic)
            {
                timeUnderMinimumVelocity += Time.deltaTime;
            }
            else
            {
                timeUnderMinimumVelocity = 0;
            }

            // Example: a ball that slows at 2.5 seconds keeps accumulating slow time, and the stop
            // fires only once that exceeds 1 second and the run is past 3 seconds.
            if ((timeUnderMinimumVelocity > roundEndDelay && testDuration > minimumTestDuration) || ball.transform.position.y < -20)
            {
                StartCoroutine(StopTestingObject());
            }
        }
    }

    IEnumerator StopTestingObject()
    {
        // Cleared first so Update does not start this coroutine again on later frames.
        isTestingObject = false;

        if (isInHole) {
            yield return new WaitForSeconds(1);
            NewSurfaceChallenge();

        }
        else {
            putter.setSequence("Dee_Swing_Sad", true);
            PlayResponseVo();
            yield return new WaitForSeconds(1);
        }

        ball.velocity = Vector2.zero;
        ball.angularVelocity = 0;
        ball.isKinematic = true;
        ball.transform.position = spawnPoint.transform.position;
        ball.gameObject.layer = ballLayer;
        for (var i = 0; i < choiceButtons.Length; i++) {
            choiceButtons[i].ShowButton();
            choiceCallouts[i].SetActive(true);
        }
        
    }

    public void NewSurfaceChallenge()
    {
        // The index starts at zero and is bumped before use, so the first round shows shape 1;
        // with three shapes the order is 1, 2, 0, 1.
        currentSurfaceShape += 1;
        if (currentSurfaceShape >= surfaceShapes.Length) {
            currentSurfaceShape = 0;
        }
        currentSurfaces = new List<RampSurface>();
        currentSurfaces.Add(slowSurfaces[Random.Range(0, slowSurfaces.Length)]);
        currentSurfaces.Add(mediumSurfaces[Random.Range(0, mediumSurfaces.Length)]); 
        currentSurfaces.Add(fastSurfaces[Random.Range(0, fastSurfaces.Length)]);

        for (int i = 0; i < surfaceShapes.Length; i++) {
            surfaceShapes[i].gameObject.SetActive(i == currentSurfaceShape ? true : false);
            surfaceBackgrounds[i].gameObject.SetActive(i == currentSurfaceShape ? true : false);
        }
        // The hole is the active shape's first child; PlayResponseVo compares the ball's x with
        // it.
        hole = surfaceShapes[currentSurfaceShape].transform.GetChild(0);

        for (int i = 0; i < choiceButtons.Length; i++)
        {
            choiceButtons[i].SetIconImage(LocalizationManager.Instance.Language == "en" ? currentSurfaces[i].icon : currentSurfaces[i].icon_es);
            choiceButtons[i].ShowButton();
            choiceCallouts[i].SetActive(true);
        }

        puttButton.HideButton();
        puttCallout.SetActive(false);
        // -1 shows the default material until a choice is made and leaves the effector force as it
        // was.
        SetSurface(-1, false);
        vo.PlayClip("tap_surface", 0.5f, false);
    }

    public void SwapSurface(int index) {
        if (isTestingObject) {
            Debug.LogError("Already testing a physics object!");
            return;
        }
        vo.PlayClip(currentSurfaces[index].surfaceName, 0, true);
        // Visible callouts mark the first choice of a round, so "tap_dee" plays once per round.
        if (choiceCallouts[0].activeInHierarchy) {
            vo.PlayClip("tap_dee", 0.5f, false);
            for (int i = 0; i < choiceCallouts.Length; i++) {
                choiceCallouts[i].SetActive(false);
            }
        }

        puttButton.ShowButton();
        puttCallout.SetActive(true);
        SetSurface(index);
        popOnEffect.Play();
    }

    public void SetSurface(int index, bool playDescription = true) {
        if (index == -1) {
            surfaceShapes[currentSurfaceShape].TerrainMaterial = defaultSurface.surfaceMaterial;
            surfaceBackgrounds[currentSurfaceShape].TerrainMaterial = defaultSurface.surfaceMaterial;
            return;
        }

        currentSurfaceIndex = index;
        surfaceShapes[currentSurfaceShape].TerrainMaterial = currentSurfaces[currentSurfaceIndex].surfaceMaterial;
        surfaceBackgrounds[currentSurfaceShape].TerrainMaterial = currentSurfaces[currentSurfaceIndex].surfaceMaterial;

        SurfaceEffector2D surfaceEffector = surfaceShapes[currentSurfaceShape].GetComponent<SurfaceEffector2D>();

        if (index == 0)
        {
            surfaceEffector.forceScale = slowDrag;
        }
        else if (index == 1)
        {
            surfaceEffector.forceScale = mediumDrag;
        }
        else
        {
            surfaceEffector.forceScale = fastDrag;
        }

    }

    public void Putt() {
        if (isTestingObject)
        {
            Debug.LogError("Already testing a physics object!");
            return;
        }

        vo.Stop();

        for (int i = 0; i < choiceButtons.Length; i++)
        {
            choiceButtons[i].HideButton();
        }
        puttButton.HideButton();
        puttCallout.SetActive(false);
        putter.setSequence("Dee_Swing_01", true);
        isTestingObject = true;
        isInHole = false;

        StartCoroutine(WaitAndHitBall());
    }

    void PlayResponseVo() {
        vo.Stop();
        if (isInHole)
        {
            vo.AddClip("ca_sfx");
        }
        else 
        {
            vo.AddClip("wa_sfx");
            // On slow and medium surfaces, a ball past the hole gets "wa_far". Otherwise a
            // surface-specific "wa_" clip is used if the VOManager has one, falling back to
            // "wa_far".
            if (currentSurfaceIndex < 2 && ball.transform.position.x > hole.position.x)
            {
                vo.AddClip("wa_far");
            }
            else {
                string clipName = string.Format("wa_{0}", currentSurfaces[currentSurfaceIndex].surfaceName);
                if (vo.HasClip(clipName))
                {
                    vo.AddClip(clipName);
                }
                else
                {
                    vo.AddClip("wa_far");
                }
            }

        }
        
        vo.Play();
    }

    IEnumerator WaitAndHitBall() {
        yield return new WaitForSeconds(.5f);
        ball.isKinematic = false;
        ball.transform.position = spawnPoint.transform.position;
        // Resetting here makes the three-second minimum count from the impulse.
        testDuration = 0;
        ball.AddForce(puttForce, ForceMode2D.Impulse);
    }

    public void ChangeHoleStatus(bool status) {
        isInHole = status;
        if (isInHole)
        {
            // StopTestingObject moves the ball back to ballLayer when it resets.
            ball.gameObject.layer = holeLayer;
            putter.setSequence("Dee_Swing_happy", true);
            PlayResponseVo();
        }
        
    }
}
