using System.Collections;
using System.Collections.Generic;
using ExtensionMethods;
using GAF;
using GAF.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class GU_Learning_Manager : MonoBehaviour {
    // overall
    public GearUpAvatarController activeAvatar;
    public Transform[] cameraPositions;
    public Transform[] characterPositions;

    // environment
    public GameObject[] coldEnv;
    public GameObject[] hotEnv;
    public GameObject[] rainEnv;

    // behind-door
    public List<GameObject> hatButtons;
    public List<GameObject> bodyButtons;
    public List<GameObject> feetButtons;
    private Vector2 leftmostClosetPosition;
    private float closetItemSpacing;

    public ClothingItem[] allClothes;
    List<ClothingItem> hats = new List<ClothingItem>();
    List<ClothingItem> bodies = new List<ClothingItem>();
    List<ClothingItem> feet = new List<ClothingItem>();

    // externals
    private WeatherData.WeatherCondition currentWeather;
    private Coroutine sceneAdvanceCoroutine;
    private int currentStage;
    private int selectionStage;
    private bool isCorrect;
    public Button nextButton;
    public Button backButton;
    public SpriteRenderer returnDoor;
    public GameObject windowSkip;

    public VOManager vo;
    public MusicManager music;
    public PlayRandomSound popOnEffects;
    string[] sectionVo = new string[]{
        "intro",
        "closet",
        "shoes",
        "hats"
    };

    void Start() {
        // Select a random weather
        var vals = System.Enum.GetValues(typeof(WeatherData.WeatherCondition));
        currentWeather = (WeatherData.WeatherCondition)vals.GetValue(Random.Range(0, vals.Length));

        for (int i = 0; i < allClothes.Length; i++) {
            switch (allClothes[i].type) {
                case ClothingItem.ItemType.HEAD:
                    hats.Add(allClothes[i]);
                    break;
                case ClothingItem.ItemType.BODY:
                    bodies.Add(allClothes[i]);
                    break;
                case ClothingItem.ItemType.FEET:
                    feet.Add(allClothes[i]);
                    break;
            }
        }

        leftmostClosetPosition = bodyButtons[0].transform.position;
        closetItemSpacing = bodyButtons[1].transform.position.x - bodyButtons[0].transform.position.x;

        CycleClosetClothes(0);

        SetupAvatar();
    }

    /// <summary>
    /// Sets up the default avatar components.
    /// </summary>
    void SetupAvatar() {
        activeAvatar.transform.position = characterPositions[currentStage].position;
        activeAvatar.transform.localScale = characterPositions[currentStage].localScale;

        StartNewScene();
    }

    /// <summary>
    /// Starts a new round of the minigame with new correct weather.
    /// </summary>
    /// <param name="reset">If true, we are starting at the front of the scene over, else we just come from the outfit display.</param>
    public void StartNewScene(bool reset = true) {
        if (reset) {
            selectionStage = 0;
            currentStage = 0;

            currentWeather++;
            activeAvatar.Reset();
            if ((int)currentWeather >= System.Enum.GetValues(typeof(WeatherData.WeatherCondition)).Length) {
                currentWeather = WeatherData.WeatherCondition.HOT;
            }
            SetRandomClothingItems();
            SetCorrectEnvironment();
            SetCorrectMusic();

            windowSkip.SetActive(false);

            // shows and advances the menu scene
            vo.PlayClip("intro", 0f, true);
            sceneAdvanceCoroutine = StartCoroutine(WaitAndAdvanceScene(6));
        } else {
            currentStage = 1;
        }
        isCorrect = false;

        // no matter what, set the position of the character and avatar to be correct for the current stage
        Camera.main.transform.position = cameraPositions[currentStage].position;
        if (activeAvatar != null) {
            activeAvatar.transform.position = characterPositions[currentStage].position;
            activeAvatar.transform.localScale = characterPositions[currentStage].localScale;
        }
        SetNavButtonsVisible();
    }

    /// <summary>
    /// Sets the environment of the scene to be the weather-correct one.
    /// </summary>
    void SetCorrectEnvironment() {
        // iterate over all environment backgrounds and enable the one that is correct
        for (int i = 0; i < coldEnv.Length; i++) {
            if (currentWeather == WeatherData.WeatherCondition.COLD) {
                coldEnv[i].SetActive(true);
            } else {
                coldEnv[i].SetActive(false);
            }
        }

        for (int i = 0; i < hotEnv.Length; i++) {
            if (currentWeather == WeatherData.WeatherCondition.HOT) {
                hotEnv[i].SetActive(true);
            } else {
                hotEnv[i].SetActive(false);
            }
        }

        for (int i = 0; i < rainEnv.Length; i++) {
            if (currentWeather == WeatherData.WeatherCondition.RAIN) {
                rainEnv[i].SetActive(true);
            } else {
                rainEnv[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the music track to be correct.
    /// </summary>
    void SetCorrectMusic() {
        if (currentWeather == WeatherData.WeatherCondition.COLD) {
            music.PlayOverlayTrack("cold");
        } else {
            music.PlayOverlayTrack("hot");
        }
    }

    /// <summary>
    /// Sets random clothing items and sets behavior on button press.
    /// </summary>
    void SetRandomClothingItems() {
        hats.Shuffle();
        bodies.Shuffle();
        feet.Shuffle();

        for (int i = 0; i < hatButtons.Count; i++) {
            ClothingItem item = hats[i];
            hatButtons[i].GetComponent<SpriteRenderer>().sprite = item.itemSprite;

            // set button behavior
            TouchEvent tEvent = hatButtons[i].GetComponent<TouchEvent>();
            tEvent.mouseDown = new UnityEvent();
            tEvent.mouseDown.AddListener(() => ChangeDressItem(item));
        }

        for (int i = 0; i < bodyButtons.Count; i++) {
            if (i >= bodies.Count) {
                break;
            }
            ClothingItem item = bodies[i];
            bodyButtons[i].GetComponent<SpriteRenderer>().sprite = item.itemSprite;

            // set button behavior
            TouchEvent tEvent = bodyButtons[i].GetComponent<TouchEvent>();
            tEvent.mouseDown = new UnityEvent();
            tEvent.mouseDown.AddListener(() => ChangeDressItem(item));
        }

        for (int i = 0; i < feetButtons.Count; i++) {
            ClothingItem item = feet[i];
            feetButtons[i].GetComponent<SpriteRenderer>().sprite = item.itemSprite;

            // set button behavior
            TouchEvent tEvent = feetButtons[i].GetComponent<TouchEvent>();
            tEvent.mouseDown = new UnityEvent();
            tEvent.mouseDown.AddListener(() => ChangeDressItem(item));
        }
    }

    // delay then advance the scene
    IEnumerator WaitAndAdvanceScene(float wait = 5f) {
        yield return new WaitForSeconds(1f);
        windowSkip.SetActive(true);

        yield return new WaitForSeconds(wait - 1f);

        ChangeStage(1);
    }

    // return after a while
    IEnumerator AutoResetScene(bool reset) {
        yield return new WaitForSeconds(10f);
        StartNewScene(reset);
    }

    /// <summary>
    /// Changes the stage of the current scene, for navigation.
    /// </summary>
    /// <param name="amt">The number of stages to move (1, or 2 to skip a stage)</param>
    public void ChangeStage(int amt) {
        if (sceneAdvanceCoroutine != null) {
            StopCoroutine(sceneAdvanceCoroutine);
        }
        currentStage += amt;
        SetNavButtonsVisible();
        DOTween.Clear();

        if (currentStage - amt > 0 && currentStage < 4) {
            // tween us between the points
            Camera.main.transform.DOMove(cameraPositions[currentStage].position, 1f);
            activeAvatar.transform.DOMove(characterPositions[currentStage].position, 1f);
            activeAvatar.transform.localScale = characterPositions[currentStage].localScale;
        } else {
            // instantly move us 
            Camera.main.transform.position = cameraPositions[currentStage].position;
            activeAvatar.transform.position = characterPositions[currentStage].position;
            activeAvatar.transform.localScale = characterPositions[currentStage].localScale;
        }

        activeAvatar.ChangeAnimation("Standing");

        if (currentStage == 4) {
            SetupFinalStage();
        } else if (currentStage == 3) {
            vo.PlayClip(sectionVo[currentStage], 1f, true);     // voice over for hats

            vo.PlayClip("door", 5f, false);          // short voiceover for the door
        } else {
            vo.PlayClip(sectionVo[currentStage], 1f, true);
        }
    }

    /// <summary>
    /// Sets up the final sequence once we reach the door.
    /// </summary>
    void SetupFinalStage() {
        if (activeAvatar.IsDressedAppropriately(currentWeather)) {
            // correct
            ScreenshotManager.Instance.TakeScreenshot(true);
            isCorrect = true;
            vo.PlayClip("ca_sfx", 0f, true);
        } else {
            // wrong
            ScreenshotManager.Instance.TakeScreenshot(false);
            isCorrect = false;
            vo.Stop();
            vo.AddClip("wa_sfx", 0f);
            vo.AddClip("wa", .5f);
            vo.Play();
        }

        sceneAdvanceCoroutine = StartCoroutine(AutoResetScene(isCorrect));

        // bring the button up
        Sequence seq = DOTween.Sequence();
        seq.Append(returnDoor.DOFade(0f, 0f));
        seq.Append(returnDoor.DOFade(1f, .2f));
        seq.Append(returnDoor.DOFade(0f, .2f));
        seq.Append(returnDoor.DOFade(1f, .2f));
        seq.Append(returnDoor.DOFade(0f, .2f));
        seq.Append(returnDoor.DOFade(1f, .2f));
    }

    public void ReEnterHouse() {
        if (sceneAdvanceCoroutine != null) {
            StopCoroutine(sceneAdvanceCoroutine);
        }

        vo.Stop();
        StartNewScene(isCorrect);
    }

    /// <summary>
    /// Changes the dress item of the avatar to a new outfit piece.
    /// </summary>
    /// <param name="item">The item to wear.</param>
    public void ChangeDressItem(ClothingItem item) {
        activeAvatar.ChangeDressItem(item);

        if (selectionStage < currentStage) {
            selectionStage = currentStage;
        }

        SetNavButtonsVisible();

        popOnEffects.Play();
    }

    /// <summary>
    /// Cycles the types of the object in the closet.
    /// </summary>
    /// <param name="direction">Direction.</param>
    public void CycleClosetClothes(int direction) {
        bodyButtons.ForEach(button => DOTween.Kill(button.transform));

        if (direction == 1) {
            bodyButtons.Insert(0, bodyButtons[bodyButtons.Count - 1]);
            bodyButtons.RemoveAt(bodyButtons.Count - 1);
            bodyButtons[0].transform.position = leftmostClosetPosition;
        } else if (direction == -1) {
            bodyButtons.Insert(bodyButtons.Count, bodyButtons[0]);
            bodyButtons.RemoveAt(0);
            bodyButtons[bodyButtons.Count - 1].transform.position = new Vector2(leftmostClosetPosition.x + closetItemSpacing * 4, leftmostClosetPosition.y);
        }

        for (int i = 0; i < bodyButtons.Count; i++) {
            float xPos = Mathf.Min(leftmostClosetPosition.x + closetItemSpacing * i, leftmostClosetPosition.x + closetItemSpacing * 4);
            Vector2 desiredPos = new Vector2(xPos, leftmostClosetPosition.y);
            bodyButtons[i].transform.DOMove(desiredPos, .5f);

            if (i > 0 && i < 4) {
                bodyButtons[i].GetComponent<BoxCollider2D>().enabled = true;
            } else {
                bodyButtons[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Sets the navigational buttons visible depending on the current stage.
    /// </summary>
    void SetNavButtonsVisible() {
        if (selectionStage >= currentStage && currentStage > 0 && currentStage < 4) {
            nextButton.gameObject.SetActive(true);
        } else {
            nextButton.gameObject.SetActive(false);
        }

        if (currentStage > 1 && currentStage < 4) {
            backButton.gameObject.SetActive(true);
        } else {
            backButton.gameObject.SetActive(false);

        }
    }
}
