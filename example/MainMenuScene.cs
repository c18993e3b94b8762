// The MainMenu scene's objects, built in code as the scene file would hold them: the game's own classes,
// fields set as the inspector sets them, prefabs as templates under an inactive holder, blank art and silent sounds.
// Used by the example program and by the tests; it adds no behaviour of its own.
using System;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Section = MainMenuManager.SubMenuSection;

/// <summary>
/// Builds the MainMenu scene's objects in code and registers them so every load of that scene
/// rebuilds them. Build makes each root inactive through Root and wires components and
/// cross-references: the manager to its activity lists, the wheel to its wedges and activity sets,
/// and the parents' area to its buttons and prefab templates. It then activates every root except
/// the prefab holder in one pass. The static tables SectionCodes, EnglishNames, SpanishNames and
/// Kinds drive the per-section and per-kind loops, so their lengths set how many lists, sets,
/// buttons and level names exist.
/// </summary>
public class MainMenuScene
{
    // In the order of MainMenuManager.SubMenuSection (and of the parents' activity buttons).
    public static readonly string[] SectionCodes = { "RR", "SP", "GU", "WC", "WW" };
    /// <summary>
    /// Build indexes this array and SpanishNames with the same section index as SectionCodes, so
    /// each needs at least SectionCodes.Length entries or the list loop throws.
    /// </summary>
    public static readonly string[] EnglishNames = { "Ramp and Roll", "Shadow Play", "Gear Up", "Weather Control", "Waterways" };
    public static readonly string[] SpanishNames = { "Rampas y rodadas", "Juego de sombras", "A vestirse", "Control del clima", "Vías de agua" };
    /// <summary>
    /// Sets the number of activities per list, game buttons per set and level names per section; a
    /// kind's position here is the game index that its wheel button passes to OnGameSelected.
    /// </summary>
    public static readonly string[] Kinds = { "Learning", "Explore", "UpClose" };

    /// <summary>The level names the activity lists use: RR_Learning, RR_Explore, RR_UpClose, SP_Learning, ...</summary>
    public static string[] LevelNames
    {
        // A new array is built on every read, so callers may change the result without touching
        // other callers.
        get
        {
            var names = new string[SectionCodes.Length * Kinds.Length];
            for (int s = 0; s < SectionCodes.Length; s++)
                for (int k = 0; k < Kinds.Length; k++) names[s * Kinds.Length + k] = SectionCodes[s] + "_" + Kinds[k];
            return names;
        }
    }

    /// <summary>The build settings' scene list: MainMenu, StickerBook, then the levels.</summary>
    public static string[] BuildScenes
    {
        get
        {
            var levels = LevelNames;
            // Two fixed slots come first and the levels are copied in from index 2, so 15 level
            // names give 17 scenes.
            var all = new string[levels.Length + 2];
            all[0] = "MainMenu";
            all[1] = "StickerBook";
            Array.Copy(levels, 0, all, 2, levels.Length);
            return all;
        }
    }

    /// <summary>The host's part for these scenes: the build settings' list, the menu built on each load, every other scene empty but for its event system.</summary>
    public static void Register()
    {
        Host.SetScenes(BuildScenes);
        // The lambda runs Build on every load of MainMenu, so a return to the menu gets a fresh
        // object graph and Current moves to it.
        Host.SceneBuilders["MainMenu"] = () => Build();
        foreach (var scene in BuildScenes)
            if (scene != "MainMenu") Host.SceneBuilders[scene] = () => new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>The scene built last (after a return to the menu, the new one).</summary>
    public static MainMenuScene Current { get; private set; }

    public Camera Camera;
    public EventSystem EventSystem;
    /// <summary>
    /// Replaced after activation by LocalizationManager.Instance, which can be the instance kept
    /// from an earlier build.
    /// </summary>
    public LocalizationManager Localization;
    /// <summary>
    /// Analytics and Tracker start as this build's components and are switched to the surviving
    /// instance and its tracker when an earlier build's manager is still alive.
    /// </summary>
    public AnalyticsEventManager Analytics;
    public GoogleAnalyticsV4 Tracker;
    public MainMenuManager Manager;
    public MenuActivityList[] ActivityLists;          // by SubMenuSection
    public Canvas MainMenuCanvas;
    public Canvas ParentsCanvas;
    public RadialMenu Wheel;
    public RadialMenuActivitySet[] ActivitySets;      // by SubMenuSection
    public Button[][] GameButtons;                    // [section][game], each calls Wheel.OnGameSelected(game)
    public Button LeftButton, RightButton, StickerBookButton;
    public LocalizedUIElement SectionTitle;
    public Text SectionTitleText;
    public PersistentUI PersistentUI;                 // the instance that lives on (the first one built)
    public Button BackButton, ParentsButton, InfoButton;
    public ParentSectionManager Parents;
    public Button[] ActivityButtons, SectionButtons;
    public Button LanguageButton;
    public RectTransform ParentsPanel, ParentsContent;
    public ModalImage Modal;

    /// <summary>Builds the whole MainMenu scene in the current world, then activates it as a scene load does.</summary>
    public static MainMenuScene Build()
    {
        var s = new MainMenuScene();
        var roots = new System.Collections.Generic.List<GameObject>();
        // Every root starts inactive, so no Awake or OnEnable runs while fields are still unset.
        // roots keeps them in creation order, which is the order they are activated in at the end.
        // The rect flag adds a RectTransform for the canvas roots.
        GameObject Root(string name, bool rect = false)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (rect) go.AddComponent<RectTransform>();
            roots.Add(go);
            return go;
        }

        // Camera and event system of the scene.
        var cam = Root("Main Camera");
        // The MainCamera tag is what Camera.main looks up.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        s.Camera = cam.AddComponent<Camera>();
        s.Camera.orthographic = true;
        // An orthographic size of 5 gives a view 10 world units high.
        s.Camera.orthographicSize = 5;
        s.EventSystem = Root("EventSystem").AddComponent<EventSystem>();

        // Kept across scenes (each destroys a later copy of itself).
        s.Localization = Root("LocalizationManager").AddComponent<LocalizationManager>();
        var analytics = Root("AnalyticsEventManager");
        s.Tracker = analytics.AddComponent<GoogleAnalyticsV4>();
        s.Analytics = analytics.AddComponent<AnalyticsEventManager>();
        // Setting the reference here means AnalyticsEventManager's Tracker lookup finds it already
        // set and does not search the scene with FindObjectOfType.
        s.Analytics.googleAnalytics = s.Tracker;

        // Activity lists (assets).
        int count = SectionCodes.Length;
        s.ActivityLists = new MenuActivityList[count];
        for (int i = 0; i < count; i++)
        {
            // The lists are ScriptableObject instances attached to no GameObject, so activating
            // the roots neither touches them nor destroys them.
            var list = ScriptableObject.CreateInstance<MenuActivityList>();
            list.name = SectionCodes[i] + "Activities";
            list.activityGroupNameEnglish = EnglishNames[i];
            list.activityGroupNameSpanish = SpanishNames[i];
            list.activities = new MenuActivity[Kinds.Length];
            // Each entry's levelName matches a LevelNames entry, so every game points at a scene
            // in BuildScenes; for example, i = 0 and k = 2 give "RR_UpClose" with the intro
            // "RR_UpClose_intro.mp4".
            for (int k = 0; k < Kinds.Length; k++)
                list.activities[k] = new MenuActivity
                {
                    activityName = EnglishNames[i] + " " + Kinds[k],
                    activityDescription = "",
                    levelName = SectionCodes[i] + "_" + Kinds[k],
                    introMovie = SectionCodes[i] + "_" + Kinds[k] + "_intro.mp4",
                };
            s.ActivityLists[i] = list;
        }

        // PersistentUI: its own canvas with the back, parents and info buttons, fade overlay and loading graphic.
        var pui = Root("PersistentUI", true);
        pui.AddComponent<Canvas>();
        var source = pui.AddComponent<AudioSource>();
        // Without this, activation would play the source as soon as it wakes.
        source.playOnAwake = false;
        var persistent = pui.AddComponent<PersistentUI>();
        persistent.fadeSpeed = 0.5f;
        persistent.fadeOverlay = Ui("FadeOverlay", pui.transform).AddComponent<Image>();
        // With raycasting off, the overlay spread over this canvas does not take the clicks meant
        // for the buttons beneath it.
        persistent.fadeOverlay.raycastTarget = false;
        persistent.fadeOutColor = new Color(0, 0, 0, 0);
        persistent.fadeInColor = Color.black;
        persistent.loadingGraphic = Ui("LoadingGraphic", pui.transform);
        persistent.loadingGraphic.AddComponent<Image>().sprite = Blank();
        persistent.transitionInSound = Silent("TransitionIn");
        persistent.transitionOutSound = Silent("TransitionOut");
        persistent.dragUtil = pui.AddComponent<DragThresholdUtil>();
        var back = MakeButton("BackButton", pui.transform, persistent.OnBackButton);
        var parentsBtn = MakeButton("ParentsButton", pui.transform, persistent.OnParentsButton);
        // PersistentUI keeps no field for this button; Build later finds it by the name
        // "InfoButton", so the name must stay the same.
        MakeButton("InfoButton", pui.transform, persistent.OnInfoButton);
        persistent.backButton = back.gameObject;
        persistent.parentsButton = parentsBtn.gameObject;

        // MainMenuManager and the main menu canvas with the wheel.
        var managerGo = Root("MainMenuManager");
        var manager = s.Manager = managerGo.AddComponent<MainMenuManager>();
        // The casts index ActivityLists by enum value, so the list order, which comes from
        // SectionCodes, must match the order of SubMenuSection, or a manager field gets another
        // section's list.
        manager.rampAndRollActivities = s.ActivityLists[(int)Section.RAMPANDROLL];
        manager.shadowPlayActivities = s.ActivityLists[(int)Section.SHADOWPLAY];
        manager.gearUpActivities = s.ActivityLists[(int)Section.GEARUP];
        manager.weatherControlActivities = s.ActivityLists[(int)Section.WEATHERCONTROL];
        manager.waterwaysActivities = s.ActivityLists[(int)Section.WATERWAYS];
        manager.persistentUI = persistent;

        var menuCanvas = Root("MainMenuCanvas", true);
        s.MainMenuCanvas = menuCanvas.AddComponent<Canvas>();
        manager.mainMenuCanvas = s.MainMenuCanvas;
        Ui("Background", menuCanvas.transform).AddComponent<Image>().sprite = Blank();
        var titleGo = Ui("SectionTitle", menuCanvas.transform);
        // The Text and the LocalizedUIElement share one object: the wheel is given the
        // LocalizedUIElement, while Program's Show reads the Text.
        s.SectionTitleText = titleGo.AddComponent<Text>();
        s.SectionTitle = titleGo.AddComponent<LocalizedUIElement>();

        var wheelRoot = Ui("WheelRoot", menuCanvas.transform);
        // The activity sets are made under WheelRoot, so they are siblings of the RadialMenu
        // object and not its children.
        var wheelGo = Ui("RadialMenu", wheelRoot.transform);
        var wheel = s.Wheel = wheelGo.AddComponent<RadialMenu>();
        wheel.manager = manager;
        wheel.wedgeSpacing = 53;
        wheel.rotationThreshold = 15;
        wheel.dragMovementRatio = 4;
        wheel.activeWedgeColor = Color.white;
        wheel.inactiveWedgeColor = new Color(0.6f, 0.6f, 0.6f, 1f);
        wheel.sectionTitle = s.SectionTitle;
        var drag = wheelGo.AddComponent<AudioSource>();
        drag.playOnAwake = false;
        // A 0.1-second silent clip holds 44100 × 0.1 = 4410 mono samples.
        drag.clip = Silent("WheelTick", 0.1f);
        wheel.dragEffect = drag;
        // The wedge count is the literal 3, separate from Kinds.Length, which is also 3.
        wheel.wedges = new GameObject[3];
        wheel.wedgeImages = new Image[3];
        for (int w = 0; w < 3; w++)
        {
            var wedge = Ui("Wedge" + w, wheelGo.transform);
            wheel.wedgeImages[w] = wedge.AddComponent<Image>();
            wheel.wedgeImages[w].sprite = Blank();
            wheel.wedges[w] = wedge;
        }
        s.ActivitySets = new RadialMenuActivitySet[count];
        s.GameButtons = new Button[count][];
        wheel.activitySets = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            var set = Ui(SectionCodes[i] + "Set", wheelRoot.transform);
            // Sets start inactive, so their game buttons are not active in the hierarchy until a
            // set is switched on, and Program's Click reports them as not shown.
            set.SetActive(false);
            s.ActivitySets[i] = set.AddComponent<RadialMenuActivitySet>();
            s.ActivitySets[i].section = (Section)i;
            s.GameButtons[i] = new Button[Kinds.Length];
            for (int k = 0; k < Kinds.Length; k++)
            {
                // The copy gives each lambda its own index; a lambda capturing the loop variable k
                // would see its final value, 3, in every handler.
                int game = k;
                // The button is named after its activity, for example "Ramp and Roll Learning".
                s.GameButtons[i][k] = MakeButton(s.ActivityLists[i].activities[k].activityName, set.transform, () => wheel.OnGameSelected(game));
            }
            wheel.activitySets[i] = set;
        }
        // The wheel is rotated by -1 step for the left arrow and +1 for the right.
        s.LeftButton = MakeButton("LeftArrow", menuCanvas.transform, () => wheel.RotateOnClick(-1));
        s.RightButton = MakeButton("RightArrow", menuCanvas.transform, () => wheel.RotateOnClick(1));
        s.StickerBookButton = MakeButton("StickerBookButton", menuCanvas.transform, manager.GoToStickerBook);

        // The parents' area: its canvas, panel, buttons, modal and prefabs.
        var parentsCanvas = Root("ParentsCanvas", true);
        s.ParentsCanvas = parentsCanvas.AddComponent<Canvas>();
        manager.parentsMenuCanvas = s.ParentsCanvas;
        // The ParentSectionManager sits on the canvas's own object and is linked both ways with
        // the manager.
        var parents = s.Parents = parentsCanvas.AddComponent<ParentSectionManager>();
        manager.parentsSection = parents;
        parents.manager = manager;
        var panel = Ui("Panel", parentsCanvas.transform);
        s.ParentsPanel = parents.parentSectionPanel = panel.GetComponent<RectTransform>();
        // 1024 × 768 is the same size that Program gives the screen.
        s.ParentsPanel.sizeDelta = new Vector2(1024, 768);
        var content = Ui("Content", panel.transform);
        s.ParentsContent = content.GetComponent<RectTransform>();
        parents.mainContent = content;
        parents.fadeOverlay = Ui("FadeOverlay", panel.transform).AddComponent<Image>();
        parents.activityButtons = new Button[count];
        for (int i = 0; i < count; i++)
        {
            // The copy gives each handler its own section index, as with the game buttons above.
            int a = i;
            parents.activityButtons[i] = MakeButton(EnglishNames[i] + "Button", panel.transform, () => parents.SwitchActivity(a));
        }
        // The indices 0, 1 and 2 passed to SwitchSection follow this order, and Program's section
        // command uses the same order.
        string[] sectionNames = { "Tips", "Activities", "Journal" };
        parents.sectionButtons = new Button[sectionNames.Length];
        for (int i = 0; i < sectionNames.Length; i++)
        {
            int sec = i;
            parents.sectionButtons[i] = MakeButton(sectionNames[i] + "Button", panel.transform, () => parents.SwitchSection(sec));
        }
        s.ActivityButtons = parents.activityButtons;
        s.SectionButtons = parents.sectionButtons;
        s.LanguageButton = MakeButton("LanguageButton", panel.transform, parents.SwitchLanguage);
        parents.learningExperienceScenes = new string[count];
        // There is one Learning scene per section, for example "WC_Learning".
        for (int i = 0; i < count; i++) parents.learningExperienceScenes[i] = SectionCodes[i] + "_Learning";

        var modalGo = Ui("ModalImage", parentsCanvas.transform);
        modalGo.AddComponent<Image>();
        var modal = s.Modal = parents.modal = modalGo.AddComponent<ModalImage>();
        modal.imageElement = Ui("Image", modalGo.transform).AddComponent<RawImage>();
        modal.backgroundColor = new Color(0, 0, 0, 0.8f);
        // The modal's own Button calls HideModal, so a click on the modal's image closes it.
        modalGo.AddComponent<Button>().onClick.AddListener(modal.HideModal);

        // Prefabs: templates under an inactive holder, as prefab assets are outside the scene.
        var prefabs = Root("Prefabs");
        // Text templates get a height of 1.2 × font size: 28 gives 33.6 for headers and 20 gives
        // 24 for the others.
        parents.headerText = TextPrefab("HeaderText", prefabs.transform, 28);
        parents.standardText = TextPrefab("StandardText", prefabs.transform, 20);
        parents.bulletText = TextPrefab("BulletText", prefabs.transform, 20);
        parents.accordionItem = AccordionPrefab(prefabs.transform);
        parents.journalSection = JournalPrefab(prefabs.transform);

        // Load the scene: Awake and OnEnable of everything, Start before the first frame.
        foreach (var root in roots) if (root != prefabs) root.SetActive(true);

        // After activation, this is whichever PersistentUI survived: this build's on the first
        // load, an earlier one on a return. The button fields are therefore read from the instance
        // and not from the local back and parentsBtn.
        s.PersistentUI = PersistentUI.Instance;
        s.BackButton = s.PersistentUI.backButton.GetComponent<Button>();
        s.ParentsButton = s.PersistentUI.parentsButton.GetComponent<Button>();
        // The name lookup depends on the button being created as "InfoButton" under the
        // PersistentUI root.
        s.InfoButton = s.PersistentUI.transform.Find("InfoButton").GetComponent<Button>();
        s.Localization = LocalizationManager.Instance;
        // AnalyticsEventManager.Awake destroys this build's object when an instance already
        // exists, so the fields are switched to the kept instance and its tracker.
        if (AnalyticsEventManager.Instance != s.Analytics)
        {
            s.Analytics = AnalyticsEventManager.Instance;
            s.Tracker = s.Analytics.googleAnalytics;
        }
        // Current is set only after activation, so during Awake and OnEnable it still refers to
        // the previous build, or is null on the first one.
        Current = s;
        return s;
    }

    static GameObject AccordionPrefab(Transform holder)
    {
        var item = Ui("AccordionItem", holder);
        var accordion = item.AddComponent<AccordionMenuItem>();
        var header = Ui("Header", item.transform);
        // The header is 900 × 80 and the item's own height is set to the same 80, while the body
        // starts at 0 high.
        header.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 80);
        accordion.header = header.GetComponent<RectTransform>();
        var title = Ui("Title", header.transform);
        title.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 40);
        accordion.titleText = title.AddComponent<Text>();
        accordion.indicator = Ui("Indicator", header.transform).AddComponent<Image>();
        accordion.openSprite = Blank();
        // The close sprite is 8 × 8 and the open sprite 4 × 4, so they are different sprites; the
        // indicator starts with the open one.
        accordion.closeSprite = Blank(8, 8);
        accordion.indicator.sprite = accordion.openSprite;
        // The header's button calls ToggleOpen.
        header.AddComponent<Button>().onClick.AddListener(accordion.ToggleOpen);
        var body = Ui("Body", item.transform);
        body.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 0);
        accordion.body = body.GetComponent<RectTransform>();
        accordion.padding = new Vector2(10, 10);
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 80);
        return item;
    }

    static GameObject JournalPrefab(Transform holder)
    {
        var go = Ui("JournalSection", holder);
        var journal = go.AddComponent<JournalSection>();
        journal.padding = new Vector2(10, 10);
        var description = Ui("Description", go.transform);
        description.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 60);
        journal.description = description.AddComponent<Text>();
        // The textures are named so that Program's Show can print which placeholder a screenshot
        // frame holds.
        journal.placeholderEn = new Texture2D(4, 4) { name = "PlaceholderEn" };
        journal.placeholderEs = new Texture2D(4, 4) { name = "PlaceholderEs" };
        journal.screenshots = new RawImage[3];
        var shots = Ui("Screenshots", go.transform);
        shots.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 200);
        // Three frames, each 280 wide, sit in a strip 900 wide; the copy n gives each frame's
        // handler its own index.
        for (int i = 0; i < 3; i++)
        {
            int n = i;
            var frame = Ui("Frame" + i, shots.transform);
            frame.GetComponent<RectTransform>().sizeDelta = new Vector2(280, 200);
            journal.screenshots[i] = Ui("Screenshot", frame.transform).AddComponent<RawImage>();
            frame.AddComponent<Button>().onClick.AddListener(() => journal.ViewScreenshot(n));
        }
        var award = Ui("AwardButton", go.transform);
        award.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
        award.AddComponent<Image>().sprite = Blank();
        // stayPressed is set, and GiveAward is attached to mouseDown, so the award is given on
        // press rather than on release.
        var pressy = journal.awardButton = award.AddComponent<BigPressyButton>();
        pressy.upImage = Blank();
        pressy.downImage = Blank();
        var icon = Ui("Icon", award.transform);
        icon.AddComponent<Image>().sprite = Blank();
        pressy.buttonIcon = icon.GetComponent<RectTransform>();
        pressy.stayPressed = true;
        pressy.mouseDown.AddListener(journal.GiveAward);
        journal.awardIcon = Ui("AwardIcon", go.transform);
        journal.awardIcon.AddComponent<Image>().sprite = Blank();
        var particles = Ui("AwardParticles", go.transform);
        journal.awardParticles = particles.AddComponent<ParticleSystem>();
        // Program's stickers command finds this button by the name "StickerBookButton".
        MakeButton("StickerBookButton", go.transform, journal.GoToStickerBook);
        return go;
    }

    static GameObject TextPrefab(string name, Transform holder, int size)
    {
        var go = Ui(name, holder);
        // For example, a size of 20 gives a box 860 × 24.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(860, size * 1.2f);
        go.AddComponent<Text>().fontSize = size;
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        // Passing false keeps the local position, so the child sits at its parent's origin instead
        // of holding its world position.
        go.transform.SetParent(parent, false);
        return go;
    }

    static Button MakeButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        var go = Ui(name, parent);
        // Every button gets a blank Image as its graphic.
        go.AddComponent<Image>().sprite = Blank();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A sprite covering the whole texture with its pivot at the centre, 4 × 4 by default.
    /// </summary>
    static Sprite Blank(int w = 4, int h = 4) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// Sample count = 44100 × seconds; for example, 0.5 gives 22050 mono samples, not streamed.
    /// </summary>
    static AudioClip Silent(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
}
