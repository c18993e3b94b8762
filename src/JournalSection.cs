/*
 * Journal page for the parents section's current activity. Init must run before any other public
 * method: it reads the activity from MainMenuManager.Instance, stacks the children in a column,
 * shows the stored award state and fills the screenshot slots. Tapping a real screenshot opens the
 * modal; tapping a placeholder leaves for the activity's learning-experience scene. Awards persist
 * in PlayerPrefs under the activity name plus "_Award". Both scene changes first store
 * ReturnToParents and LastParentsSection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class JournalSection : MonoBehaviour 
{
    private MainMenuManager manager;
    public Text description;
    public RawImage[] screenshots;
    public Vector2 padding;
    private RectTransform rectTransform;
    public Texture2D placeholderEn, placeholderEs;
    private bool[] hasScreenshot;
    public BigPressyButton awardButton;
    public GameObject awardIcon;
    public ParticleSystem awardParticles;
    public ModalImage modal;
    private MainMenuManager.SubMenuSection currentActivity;
    private List<Texture2D> ssTexs;

    private bool initializing = false;
    private int framesWaited;

    void Start()
    {
    }

    void Update()
    {
        if (initializing)
        {
            framesWaited++;
        }
    }

    public void Init()
    {
        manager = MainMenuManager.Instance;
        rectTransform = GetComponent<RectTransform>();
        currentActivity = manager.parentsSection.currentActivity;

        StartCoroutine(SetLayoutHeight());
        SetAwardStatus();
        SetScreenshots();
    }
    
    /// <summary>
    /// Uses the same column layout as the accordion body, applied to this object's direct children
    /// and its own height. Update counts frames only while initializing is set, so the waits let
    /// layout settle before sizes are read.
    /// </summary>
    IEnumerator SetLayoutHeight()
    {
        float currentPosition = -padding.y;
        initializing = true;
        yield return new WaitUntil(() => framesWaited > 1);
        foreach (RectTransform t in transform)
        {
            t.anchoredPosition = new Vector2(0, currentPosition);
            currentPosition -= t.sizeDelta.y;
            currentPosition -= padding.y;
        }   

        yield return new WaitUntil(() => framesWaited > 2);
        initializing = false;
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, -currentPosition);
    }

    /// <summary>
    /// imgNumber indexes the arrays filled by SetScreenshots; a slot that kept its placeholder
    /// sends the user to the learning experience instead of opening the modal.
    /// </summary>
    public void ViewScreenshot(int imgNumber)
    {
        if (hasScreenshot[imgNumber])
        {
            modal.SetImage(ssTexs[imgNumber]);
            modal.ShowModal();
        }

        else
        {
            GoToLearningExperience();
        }
    }

    void SetScreenshots()
    {
        // Loaded textures stay owned here until DestroyScreenshots; hasScreenshot records which
        // slots received one.
        ssTexs = ScreenshotManager.LoadAllImages(currentActivity);
        hasScreenshot = new bool[screenshots.Length];

        for (int i = 0; i < screenshots.Length; i++)
        {
            // Slots past the number of loaded images get placeholderEs for any language other than
            // "en".
            if (i >= ssTexs.Count)
            {
                screenshots[i].texture = LocalizationManager.Instance.Language == "en" ? placeholderEn : placeholderEs;
            }

            else
            {
                Texture2D tex = ssTexs[i];                
                hasScreenshot[i] = true;

                // Scale is reset before SetNativeSize so the measured width is the texture's own;
                // the uniform multiplier then fits it to the parent width, so a 1600-wide image in
                // a 400-wide slot is scaled by 0.25 with its aspect kept.
                screenshots[i].transform.localScale = Vector3.one;
                screenshots[i].texture = tex;
                screenshots[i].SetNativeSize();

                RectTransform parentRect = screenshots[i].transform.parent.GetComponent<RectTransform>();
                float parentSize = parentRect.sizeDelta.x;
                float imgSize = screenshots[i].GetComponent<RectTransform>().sizeDelta.x;

                float multiplier = parentSize / imgSize;

                screenshots[i].transform.localScale = new Vector3(multiplier, multiplier, multiplier);
            }
        }
    }

    public void DestroyScreenshots()
    {
        // Frees every loaded texture, including any beyond the slot count that were never
        // displayed.
        for (int i = 0; i < ssTexs.Count; i++)
        {
            Destroy(ssTexs[i]);
        }
    }

    void SetAwardStatus()
    {
        // Any stored value above zero counts as awarded; the button is hidden by clearing both
        // image colors and disabling the component, while its GameObject stays active.
        int hasAward = PlayerPrefs.GetInt(currentActivity.ToString() + "_Award", 0);            

        if (hasAward > 0)
        {
            awardIcon.SetActive(true);
            awardButton.GetComponent<Image>().color = Color.clear;
            awardButton.buttonIcon.GetComponent<Image>().color = Color.clear;
            awardButton.enabled = false;
        }

        else
        {
            awardIcon.SetActive(false);
        }
    }

    public void GiveAward()
    {
        PlayerPrefs.SetInt(currentActivity.ToString() + "_Award", 1);
        PlayerPrefs.Save();
        awardButton.GetComponent<Image>().color = Color.clear;
        awardButton.buttonIcon.GetComponent<Image>().color = Color.clear;
        awardButton.enabled = false;

        StartCoroutine(PlayAwardAnimation());

        if (AnalyticsEventManager.Instance != null)
        {
            AnalyticsEventManager.Instance.SendEvent("Parents", "Award Sent", "Star", 0);
        }
    }

    /// <summary>
    /// The icon starts at the button's anchored position at unit scale and glides linearly to its
    /// own x over one second. Meanwhile y rises 100 for half a second and falls back for the next
    /// half, giving an arc, and 10 particles burst on landing.
    /// </summary>
    IEnumerator PlayAwardAnimation()
    {
        awardIcon.SetActive(true);
        RectTransform iconTrans = awardIcon.GetComponent<RectTransform>();
        Vector2 initialPos = iconTrans.anchoredPosition;
        Vector3 initialScale = awardIcon.transform.localScale;

        iconTrans.anchoredPosition = awardButton.GetComponent<RectTransform>().anchoredPosition;
        awardIcon.transform.localScale = Vector3.one;

        iconTrans.DOAnchorPosX(initialPos.x, 1.0f).SetEase(Ease.Linear);
        iconTrans.DOAnchorPosY(initialPos.y + 100, 0.5f).SetEase(Ease.OutQuad);
        awardIcon.transform.DOScale(initialScale, 1);

        yield return new WaitForSeconds(0.5f);
        iconTrans.DOAnchorPosY(initialPos.y, 0.5f).SetEase(Ease.InQuad);

        yield return new WaitForSeconds(0.5f);
        awardParticles.Emit(10);
    }
    
    public void GoToStickerBook()
    {
        if (AnalyticsEventManager.Instance != null)
        {
            string ga = AnalyticsEventManager.Instance.GetSectionName(currentActivity);
            AnalyticsEventManager.Instance.SendEvent("Parents", "Sticker Book", ga, 0);
        }

        PlayerPrefs.SetInt("ReturnToParents", 1);
        PlayerPrefs.SetInt("LastParentsSection", manager.parentsSection.currentActivityIndex);
        PersistentUI.Instance.LoadLevel("StickerBook");
    }

    public void GoToLearningExperience()
    {
        PlayerPrefs.SetInt("ReturnToParents", 1);
        PlayerPrefs.SetInt("LastParentsSection", manager.parentsSection.currentActivityIndex);

        // The scene is picked from learningExperienceScenes by the same index just stored.
        string targetScene = manager.parentsSection.learningExperienceScenes[manager.parentsSection.currentActivityIndex];
        PersistentUI.Instance.LoadLevel(targetScene);
    }
}
