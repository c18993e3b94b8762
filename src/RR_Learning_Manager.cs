/*
 * Runs the target challenge. FinishLine picks a target, and three RollObjects whose target range
 * covers it become the choice buttons. The player picks one, sets the ramp height and launches.
 * Update ends the run once the object has run for three seconds and its x velocity falls below
 * minimumVelocity. The FinishLine zone where it stops decides the end message, the voice-over and
 * the reset delay. WaitAndReset then screenshots, logs the run and calls ResetObjects, which draws
 * a new target and new choices only after a success. isTestingObject and isFinishingTest together
 * block launches from the start of a run until that reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityEngine.Events;

public class RR_Learning_Manager : MonoBehaviour
{
    public bool testMode;

    public UniversalUIDrawer drawer;

    public Image[] choiceButtons;

    public BigPressyButton[] rampControls;
    public BigPressyButton launchButton;
    int currentRampHeight;

    public RollObjectList physicsObjects;
    public GameObject drawerButtonTemplate;
    public Transform objectLayoutContainer;

    public EndMessage endMessage;

    public GameObject spawnPoint;
    public GameObject ramp;
    public FinishLine finishLine;
    public ParticleSystem confetti;
    AudioSource confettiSound;

    /// <summary>
    /// Compared with the signed x velocity, so an object moving back to the left also counts as
    /// stopped.
    /// </summary>
    float minimumVelocity = 0.2f;
    float roundEndDelay = 1.0f; 
    float testDuration = 0;
    float timeUnderMinimumVelocity = 0;
    float minimumTestDuration = 3;
    bool isTestingObject = false;
    bool isFinishingTest = false;
    int selectedObjectIndex;
    Rigidbody2D currentPhysicsObject;
    public VOManager vo;
    FinishLine.FinishZone lastZone;
    bool wasCorrect;
    bool confettiReleased;

    /// <summary>
    /// Misses since the last success; from the third one on, the hint clip becomes "wa_question".
    /// </summary>
    int consecutiveIncorrects;       

    /// <summary>
    /// True at Start and after a success, so the next ResetObjects draws a new target and new
    /// choices; after a miss the target and choices stay the same.
    /// </summary>
    bool finishLineNeedsReset = true;

    List<RollObject> possibleObjects =  new List<RollObject>();
    List<RollObject> currentObjectList = new List<RollObject>();

    IEnumerator resetCoroutine;
    public PlayRandomSound popOnEffects;

    // Start is called before the first frame update
    void Start()
    {


        // Emission is zeroed here so confetti flows only during ReleaseConfetti.
        ParticleSystem.EmissionModule emission = confetti.emission;
        emission.rateOverTime = 0;
        confettiSound = confetti.GetComponent<AudioSource>();

        vo.PlayClip("intro", 0f, true);
        finishLineNeedsReset = true;
        ResetObjects();

    }

    private void Update()
    {
        if (isTestingObject) {
            testDuration += Time.deltaTime;
            if (currentPhysicsObject.velocity.x < minimumVelocity && testDuration > minimumTestDuration)
            {
                StopTestingObject();
            }
        }
    }

    void GetValidObjects() {

        possibleObjects.Clear();
        currentObjectList.Clear();
        // Example: with positionIndex 2 the target is 3, so an object with minTarget 2 and
        // maxTarget 4 qualifies and one with maxTarget 2 does not. In testMode every object is
        // offered and the random draw is skipped.
        for (int i = 0; i < physicsObjects.rollObjects.Length; i++)
        {
            if (testMode)
            {
                currentObjectList.Add(physicsObjects.rollObjects[i]);
            }
            else if(physicsObjects.rollObjects[i].minTarget <= finishLine.positionIndex + 1 && physicsObjects.rollObjects[i].maxTarget >= finishLine.positionIndex + 1){
                possibleObjects.Add(physicsObjects.rollObjects[i]);
            }
        }

        if (testMode) {
            return;
        }

        // Removing each pick from possibleObjects makes the three choices distinct.
        for (int k = 0; k < 3; k++)
        {
            int index = UnityEngine.Random.Range(0, possibleObjects.Count);
            currentObjectList.Add(possibleObjects[index]);
            possibleObjects.RemoveAt(index);
        }
    }

    void SetupObjectDrawer() {
        GetValidObjects();
        for (int i = 0; i < currentObjectList.Count; i++)
        {
            choiceButtons[i].sprite = currentObjectList[i].icon;
            LayoutElement layout = choiceButtons[i].GetComponent<LayoutElement>();
            // Icons keep their texture size up to 120 per side; a 200 by 90 texture gets a width
            // of 120 and a height of 90.
            layout.preferredHeight = Mathf.Min(currentObjectList[i].icon.texture.height, 120);
            layout.preferredWidth = Mathf.Min(currentObjectList[i].icon.texture.width, 120);
        }

        launchButton.buttonIcon.gameObject.SetActive(false);
        // -1 means no choice has been made, and StartNewObject refuses to launch in that state.
        selectedObjectIndex = -1;
        drawer.OpenDrawer();
        vo.PlayClip("tap_instrux", 0.5f, false);
    }  

    public void ResetObjects() {
        endMessage.SetResultsVisible(false);
        isTestingObject = false;
        isFinishingTest = false;
        confettiReleased = false;
        RemoveTestedObject();

        if (finishLineNeedsReset) {

            finishLine.SelectNewFinishPoint();
            finishLineNeedsReset = false;
            SetupObjectDrawer();
            AllowObjectSelection();

        }
        else {
            // After a miss only the ramp controls come back, so the player retries the same target
            // with a possibly different height.
            rampControls[0].ShowButton();
            rampControls[1].ShowButton();
        }
       
    }

    void AllowObjectSelection() {

        drawer.OpenDrawer();
        rampControls[0].ShowButton();
        rampControls[1].ShowButton();
    }

    /// <summary>
    /// RampControls starts this as a coroutine. It records the height, then after the frame ends
    /// moves any object still held to the spawn point.
    /// </summary>
    public IEnumerator OnRampHeightChange(int newHeight) {
        currentRampHeight = newHeight;
        yield return new WaitForEndOfFrame();
        if (currentPhysicsObject != null) {
            currentPhysicsObject.transform.position = spawnPoint.transform.position;
        }
    }

    public void SelectNewObject(int objectIndex) {
        selectedObjectIndex = objectIndex;
        launchButton.buttonIcon.gameObject.SetActive(true);
        // The index refers to currentObjectList, the three choices on screen.
        launchButton.SetIconImage(currentObjectList[objectIndex].icon);
        LayoutElement btnIconLayout = launchButton.GetComponentInChildren<LayoutElement>();
        btnIconLayout.preferredHeight = Mathf.Min(currentObjectList[objectIndex].icon.texture.height, 130);
        btnIconLayout.preferredWidth = Mathf.Min(currentObjectList[objectIndex].icon.texture.width, 130);
        drawer.CloseDrawer();
    }

    public void StartNewObject() {
        // isFinishingTest stays true from StopTestingObject until ResetObjects, so no launch can
        // start while a result is showing.
        if (isTestingObject || isFinishingTest)
        {
            Debug.Log("Already testing a physics object!");
            return;
        }

        if (selectedObjectIndex < 0) {
            Debug.Log("No object selected!");
            return;
        }

        if (currentPhysicsObject != null) {
            Debug.Log("Force despawning existing object");
            SimplePool.Despawn(currentPhysicsObject.gameObject);
            currentPhysicsObject = null;
        }

        testDuration = 0;
        isTestingObject = true;
        GameObject newPhysicsObject = SimplePool.Spawn(currentObjectList[selectedObjectIndex].physicsObject, Vector3.zero, new Quaternion());
        newPhysicsObject.SetActive(true);
        newPhysicsObject.transform.position = spawnPoint.transform.position;

        currentPhysicsObject = newPhysicsObject.GetComponent<Rigidbody2D>();

        // A pooled object may still be kinematic from the freeze in StopTestingObject.
        currentPhysicsObject.isKinematic = false;

        rampControls[0].HideButton();
        rampControls[1].HideButton();

        vo.Stop();

        popOnEffects.Play();
    }

    public void StopTestingObject() {
        if (!isTestingObject) {
            return;
        }

       
        // Freezing the body keeps it where it stopped, so the zone read below matches its resting
        // place.
        currentPhysicsObject.isKinematic = true;
        currentPhysicsObject.velocity = Vector2.zero;
        currentPhysicsObject.angularVelocity = 0;

        lastZone = finishLine.GetZoneOfObject(currentPhysicsObject.GetComponent<Collider2D>());

        isTestingObject = false;
        isFinishingTest = true;

        // testMode leaves a half-transparent copy of the sprite as a marker at the resting place.
        if (testMode) 
        {
            GameObject objHolder = new GameObject();
            objHolder.transform.position = currentPhysicsObject.position;
            objHolder.transform.rotation = currentPhysicsObject.transform.rotation;
            objHolder.AddComponent<SpriteRenderer>();
            objHolder.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, .5f);
            objHolder.GetComponent<SpriteRenderer>().sprite = currentPhysicsObject.GetComponent<SpriteRenderer>().sprite;
            objHolder.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
        }
        SetEndMessage();
    }

    private void SetEndMessage() {
        endMessage.SetResultsVisible(true);
        // A success waits 2 seconds and releases confetti; a miss waits 0.5 seconds. SHORT maps to
        // state 1, and any other non-finish zone maps to state 2.
        if (lastZone == FinishLine.FinishZone.FINISH)
        {
            finishLineNeedsReset = true;
            endMessage.SetSuccessState(0);
            vo.PlayClip("ca_vo", 0f, true);
            wasCorrect = true;
            consecutiveIncorrects = 0;

            StartCoroutine(ReleaseConfetti());
            resetCoroutine = WaitAndReset(2);
        }
        else {
            wasCorrect = false;
            consecutiveIncorrects++;
            vo.PlayClip("wa_sfx", 0f, true);

            if (lastZone == FinishLine.FinishZone.SHORT)
            {
                endMessage.SetSuccessState(1);
                // Example: the first and second misses in a row get the hint clip, and the third
                // and later get "wa_question" until a success resets the count.
                if (consecutiveIncorrects < 3) {
                    vo.AddClip("wa_close"); 
                }
                else {
                    vo.AddClip("wa_question");
                }
            }
            else 
            {
                endMessage.SetSuccessState(2);
                if (consecutiveIncorrects < 3)
                {
                    vo.AddClip("wa_far");
                }
                else
                {
                    vo.AddClip("wa_question");
                }
            }
            resetCoroutine = WaitAndReset(0.5f);
        }

        StartCoroutine(resetCoroutine);
        
    }

    public void RemoveTestedObject() {
        if (currentPhysicsObject == null) {
            return;
        }
        SimplePool.Despawn(currentPhysicsObject.gameObject);
        currentPhysicsObject = null;
        timeUnderMinimumVelocity = 0;
    }

    IEnumerator ReleaseConfetti() {

        // Keeps the confetti's own height but moves it over the finish line.
        confetti.transform.position = new Vector2(finishLine.transform.position.x, confetti.transform.position.y);

        ParticleSystem.EmissionModule emission = confetti.emission;
        // Emits 100 particles per second for two seconds, then returns to zero.
        emission.rateOverTime = 100;
        confettiReleased = true;

        if (confettiSound != null)
        {
            confettiSound.Play();
        }

        yield return new WaitForSeconds(2);
        emission.rateOverTime = 0;
    }

    IEnumerator WaitAndReset(float delay) {
        yield return new WaitForSeconds(delay);

        if (ScreenshotManager.Instance != null)
        {
            ScreenshotManager.Instance.TakeScreenshot(wasCorrect);
        }

        yield return new WaitForSeconds(0.5f);

        // objectIndex is the chosen object's position in the full rollObjects array, not among the
        // three choices. bookHeight is the last height reported by RampControls.
        GameManager.instance.rrLogData.entries.Add(new rrLogEntry {
            objectIndex = System.Array.IndexOf(physicsObjects.rollObjects, currentObjectList[selectedObjectIndex]),
            targetPosition = finishLine.transform.position, bookHeight = currentRampHeight,
            screenshot = ScreenshotManager.Instance.LastFile });
        ResetObjects();
    }

}
