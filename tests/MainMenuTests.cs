// Title, menu and navigation: title screen, menu wheel, launching activities, persistent buttons, language, scene hops, analytics.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELVATIX.Trampoline;
using Xunit;
using Section = MainMenuManager.SubMenuSection;
using Button = UnityEngine.UI.Button;

/// <summary>
/// Scenes load through Host.SceneBuilders. StartMenu builds the full menu with MainMenuScene, while
/// the title and scene-hop tests register builders that only count loads.
/// </summary>
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Counts MainMenu builds, so a test can check that the menu loaded exactly once.
    /// </summary>
    int menuLoads;

    MainMenuScene StartMenu()
    {
        MainMenuScene.Register();
        // Wraps MainMenuScene.Build so each load of MainMenu is counted.
        Host.SceneBuilders["MainMenu"] = () => { menuLoads++; MainMenuScene.Build(); };
        SceneManager.LoadScene("MainMenu");
        // A second of frames lets the load finish before MainMenuScene.Current is read.
        Host.Advance(1f);
        return MainMenuScene.Current;
    }

    static void Click(Button b) => b.OnPointerClick(new PointerEventData(EventSystem.current));

    static Section Middle(MainMenuScene m) => m.Manager.currentSubMenu;

    /// <summary>
    /// Each tracked event as category/action/label, for example Parents/Award Sent/Star.
    /// </summary>
    static string[] Events() => MainMenuScene.Current.Tracker.events
        .Select(e => e.GetEventCategory() + "/" + e.GetEventAction() + "/" + e.GetEventLabel()).ToArray();

    // Title screen ----------------------------------------------------------------------------------------

    (PlayButton play, ScreenFade fade, MeshRenderer shown, MeshRenderer background, LocalizedTitleScreen title) Title()
    {
        // Title is the first scene and MainMenu the second; MainMenu's builder here only counts,
        // so loading it builds nothing.
        Host.SetScenes("Title", "MainMenu");
        Host.SceneBuilders["MainMenu"] = () => menuLoads++;
        SceneManager.LoadScene("Title");
        Host.Step();
        var cam = new GameObject("Camera");
        cam.AddComponent<Camera>().orthographic = true;
        cam.AddComponent<UICamera>();
        var fade = cam.AddComponent<ScreenFade>();
        fade.startClear = true;
        new GameObject("Parents Gate").AddComponent<ParentsGate>();
        var scroll = new GameObject("MoreAppsScroll").AddComponent<VerticalScroll>();
        var moreGo = new GameObject("MoreApps");
        // MoreApps and TopBar are built inactive and switched on after their fields are set, so
        // they wake with those fields filled.
        moreGo.SetActive(false);
        var more = moreGo.AddComponent<MoreAppsViewController>();
        more.verticalScroll = scroll;
        more.verticalScrollObject = scroll.gameObject;
        moreGo.SetActive(true);
        var barGo = new GameObject("TopBar");
        barGo.SetActive(false);
        var bar = barGo.AddComponent<TopBarButtonController>();
        bar.verticalScrollParents = new GameObject("P").AddComponent<VerticalScroll>();
        bar.verticalScrollSettings = new GameObject("S").AddComponent<VerticalScroll>();
        // One controller fills both of the top bar's fields.
        bar.moreAppsController = bar.moreAppsViewController = more;
        barGo.SetActive(true);
        var display = new GameObject("PlayDisplay").AddComponent<MeshRenderer>();
        var play = new GameObject("PlayButton").AddComponent<PlayButton>();
        play.screenFade = fade;
        play.moreAppsController = more;
        play.topBarButtonController = bar;
        play.displayObject = display.gameObject;
        var background = new GameObject("Background").AddComponent<MeshRenderer>();
        var titleGo = new GameObject("Title");
        titleGo.SetActive(false);
        var title = titleGo.AddComponent<LocalizedTitleScreen>();
        title.playButton = play;
        title.backgroundImage = background;
        title.playUpEn = new Texture2D(2, 2) { name = "upEn" };
        title.playDownEn = new Texture2D(2, 2) { name = "downEn" };
        title.playUpEs = new Texture2D(2, 2) { name = "upEs" };
        title.playDownEs = new Texture2D(2, 2) { name = "downEs" };
        title.backgroundEn = new Texture2D(2, 2) { name = "bgEn" };
        title.backgroundEs = new Texture2D(2, 2) { name = "bgEs" };
        titleGo.SetActive(true);
        Host.Step(2);
        return (play, fade, display, background, title);
    }

    static void Press(PlayButton play)
    {
        // A tap: down, then up, with one touch number, both sent by message.
        var touch = new TouchInputHandler.TouchInfo { touchNumber = 1 };
        play.SendMessage("TrampolineTouchDown", touch);
        play.SendMessage("TrampolineTouchUp", touch);
    }

    [Theory]
    [InlineData("en")]
    [InlineData("es")]
    public void TitlePlayFadesShowsPressedTextureAndLoadsMainMenuOnce(string language)
    {
        // The saved language is set before the title is built, so the title picks its textures by
        // it.
        PlayerPrefs.SetString("Language", language);
        var t = Title();
        bool en = language == "en";
        Assert.Same(en ? t.title.playUpEn : t.title.playUpEs, t.shown.material.mainTexture);
        Assert.Same(en ? t.title.backgroundEn : t.title.backgroundEs, t.background.material.mainTexture);

        // The first press starts the fade in and swaps in the pressed texture.
        Press(t.play);
        Assert.Equal(ScreenFade.FadeDirection.In, t.fade.fadeDirection);
        Assert.Same(en ? t.title.playDownEn : t.title.playDownEs, t.shown.material.mainTexture);
        Host.Advance(0.5f);
        // A second press during the fade must not start another load. The scene is still Title at
        // 1.9 s, is MainMenu by 3.4 s, and MainMenu loaded once.
        Press(t.play);
        Host.Advance(1.4f);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Host.Advance(1.5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, menuLoads);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TitlePlayDoesNothingWhileMoreAppsOrTopBarViewIsOut(bool moreApps)
    {
        var t = Title();
        // With either panel out, a press neither fades nor leaves the title.
        if (moreApps) t.play.moreAppsController.state = MoreAppsViewController.State.Pushed;
        else t.play.topBarButtonController.state = TopBarButtonController.State.SettingsPushed;
        Press(t.play);
        Host.Advance(3f);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.NotEqual(ScreenFade.FadeDirection.In, t.fade.fadeDirection);
    }

    // Menu wheel ------------------------------------------------------------------------------------------

    [Theory]
    [InlineData(1)]
    [InlineData(-1)]
    public void WheelClicksTurnOneWedgeAndWrapThroughAllSets(int direction)
    {
        var m = StartMenu();
        int start = (int)Middle(m);
        // Five clicks pass through all five sections and back to the start.
        for (int k = 1; k <= 5; k++)
        {
            Click(direction > 0 ? m.RightButton : m.LeftButton);
            Host.Advance(0.7f);
            // Adding 5 before the second % keeps left turns in 0..4: start 0, direction -1, k 1
            // gives -1 % 5 = -1, then 4.
            var expected = (Section)(((start + direction * k) % 5 + 5) % 5);
            Assert.Equal(expected, Middle(m));
            Assert.Equal(expected, StickerBookManager.CurrentSection);
            Assert.Equal(MainMenuScene.EnglishNames[(int)expected], m.SectionTitleText.text);
            Assert.True(m.ActivitySets[(int)expected].gameObject.activeInHierarchy);
        }
        // However far the wheel turned, exactly three activity sets are active.
        Assert.Equal(3, m.ActivitySets.Count(a => a.gameObject.activeInHierarchy));
        AssertNoErrors();
    }

    /// <summary>
    /// A 100-pixel drag is too short to change wedge. 400 pixels to the left moves one wedge
    /// forward, and 400 to the right moves one back.
    /// </summary>
    [Theory]
    [InlineData(-100, 0)]
    [InlineData(-400, 1)]
    [InlineData(400, -1)]
    public void WheelDragFollowsThePointerAndSnapsToTheNearestWedge(float pixels, int wedges)
    {
        var m = StartMenu();
        int start = (int)Middle(m);
        Host.MousePosition = new Vector3(512, 300, 0);
        m.Wheel.OnDragStart();
        float before = m.Wheel.wedges[1].transform.localEulerAngles.z;  // the middle wedge
        // The pointer moves in ten equal steps, one frame each.
        for (int i = 1; i <= 10; i++)
        {
            Host.MousePosition = new Vector3(512 + pixels * i / 10f, 300, 0);
            Host.Step();
        }
        Assert.NotEqual(before, m.Wheel.wedges[1].transform.localEulerAngles.z);
        m.Wheel.OnDragEnd();
        Host.Advance(1.1f);
        var now = (Section)(((start + wedges) % 5 + 5) % 5);
        Assert.Equal(now, Middle(m));
        // After the snap, the new middle set's parent sits at a signed angle of 0 to two decimals.
        Assert.Equal(0f, m.Wheel.signedAngle(m.ActivitySets[(int)now].transform.parent.localEulerAngles.z), 2);
    }

    // Launch an activity ----------------------------------------------------------------------------------

    [Fact]
    public void PickingAGameLoadsItsLevelWithFadeSoundLoadingGraphicMovieAndEvent()
    {
        var m = StartMenu();
        var list = m.Manager.GetActivitySetData(Middle(m));
        Click(m.InfoButton); // before any level: no movie
        // The second game of the middle section.
        Click(m.GameButtons[(int)Middle(m)][1]);
        var ui = m.PersistentUI;
        Assert.True(ui.Loading);
        Assert.Equal("TransitionIn", ui.GetComponent<AudioSource>().clip.name);
        bool graphicOverBlack = false;
        // Across 90 frames, the loading graphic must show at some point while the fade overlay is
        // all but opaque.
        for (int i = 0; i < 90; i++)
        {
            Host.Step();
            graphicOverBlack |= ui.loadingGraphic.activeSelf && ui.fadeOverlay.color.a > 0.99f;
        }
        Assert.True(graphicOverBlack);
        Assert.Equal(list.activities[1].levelName, SceneManager.GetActiveScene().name);
        // Only the game's intro movie played; the earlier Info press added none.
        Assert.Equal(new[] { list.activities[1].introMovie }, Host.PlayedMovies);
        Assert.False(ui.loadingGraphic.activeSelf);
        // Inside a level the back button shows and the parents button is hidden.
        Assert.True(ui.backButton.activeSelf);
        Assert.False(ui.parentsButton.activeSelf);
        Assert.Equal(0f, ui.fadeOverlay.color.a, 3);
        // Category Learning Section, the section's English name, then the readable game name.
        Assert.Contains("Learning Section/" + MainMenuScene.EnglishNames[(int)Middle(m)] + "/"
            + m.Analytics.GetGameName(list.activities[1].levelName), Events());
        Assert.Equal(new[] { "MainMenu", list.activities[1].levelName }, m.Tracker.screens);
        AssertNoErrors();
    }

    [Theory]
    [InlineData("turning")]
    [InlineData("loading")]
    public void NothingLoadsWhileTheWheelTurnsOrALoadRuns(string state)
    {
        var m = StartMenu();
        var list = m.Manager.GetActivitySetData(Middle(m));
        // turning: five frames into a right turn the wheel is still moving, and even a direct
        // LoadScene is refused. loading: a first game is chosen, and one frame lets its load
        // begin.
        if (state == "turning") { Click(m.RightButton); Host.Step(5); m.Wheel.LoadScene("StickerBook"); }
        else { m.Wheel.OnGameSelected(0); Host.Step(); }
        // This second choice is ignored in both cases.
        m.Wheel.OnGameSelected(2);
        Host.Advance(2f);
        Assert.Equal(state == "turning" ? "MainMenu" : list.activities[0].levelName, SceneManager.GetActiveScene().name);
        if (state == "loading") return;
        m.Wheel.LoadScene("StickerBook");   // settled: loads
        Host.Step();
        Assert.Equal("StickerBook", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StickerBookButtonLoadsTheStickerBookWithItsEvent()
    {
        var m = StartMenu();
        Click(m.StickerBookButton);
        Host.Advance(1.5f);
        Assert.Equal("StickerBook", SceneManager.GetActiveScene().name);
        // Sticker Book events carry the section name and an empty label.
        Assert.Contains("Sticker Book/" + MainMenuScene.EnglishNames[(int)Middle(m)] + "/", Events());
    }

    // Persistent buttons ----------------------------------------------------------------------------------

    [Fact]
    public void BackFromALevelReturnsToTheMenuKeepingTheWheelOrder()
    {
        var m = StartMenu();
        // Turning once makes the section differ from the one the menu opened on, so the return has
        // to restore it.
        Click(m.RightButton);
        Host.Advance(0.7f);
        var section = Middle(m);
        int backs = 0;
        // The handler is removed in finally because OnBackPressed is static and would outlive the
        // test.
        Action onBack = () => backs++;
        PersistentUI.OnBackPressed += onBack;
        try
        {
            Click(m.GameButtons[(int)section][0]);
            Host.Advance(1.5f);
            Click(m.InfoButton);
            // Two movies: the level's intro, and the one from Info pressed inside the level.
            Assert.Equal(2, Host.PlayedMovies.Count);
            Click(m.BackButton);
            Host.Advance(1.5f);
        }
        finally { PersistentUI.OnBackPressed -= onBack; }
        Assert.Equal(1, backs);
        var again = MainMenuScene.Current;
        // Coming back builds a new MainMenuScene but keeps the same PersistentUI object.
        Assert.NotSame(m, again);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(section, Middle(again));
        Assert.Equal(MainMenuScene.EnglishNames[(int)section], again.SectionTitleText.text);
        Assert.True(again.PersistentUI.parentsButton.activeSelf);
        Assert.False(again.PersistentUI.backButton.activeSelf);
        Assert.Same(m.PersistentUI, again.PersistentUI);
    }

    [Fact]
    public void ParentsButtonOpensTheAreaAndBackInTheMenuClosesIt()
    {
        var m = StartMenu();
        Click(m.ParentsButton);
        Host.Advance(0.6f);
        Assert.True(m.ParentsCanvas.enabled);
        Assert.False(m.MainMenuCanvas.enabled);
        // The parents area opens on the activity of the wheel's middle section.
        Assert.Equal((int)Middle(m), m.Parents.currentActivityIndex);
        Assert.True(m.BackButton.gameObject.activeSelf);
        Assert.Contains("Learning Section/Parents Button/" + MainMenuScene.EnglishNames[(int)Middle(m)], Events());
        Click(m.BackButton);
        Host.Advance(0.6f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(m.MainMenuCanvas.enabled);
        Assert.False(m.ParentsCanvas.enabled);
        Assert.True(m.ParentsButton.gameObject.activeSelf);
    }

    [Fact]
    public void ATripFromTheJournalToALevelComesBackToTheSameActivitysJournal()
    {
        var m = StartMenu();
        Click(m.ParentsButton);
        Host.Advance(0.6f);
        // Activity 3, then the third section tab, which holds the journal.
        Click(m.ActivityButtons[3]);
        Click(m.SectionButtons[2]);
        Host.Advance(0.5f);
        var journal = m.ParentsContent.GetComponentInChildren<JournalSection>();
        Click(journal.screenshots[0].transform.parent.GetComponent<Button>());   // a placeholder: the learning level
        Host.Advance(2f);
        // The placeholder leads to activity 3's learning level.
        Assert.Equal(m.Parents.learningExperienceScenes[3], SceneManager.GetActiveScene().name);
        Click(m.BackButton);
        Host.Advance(1.5f);
        var again = MainMenuScene.Current;
        // Back from that level reopens the parents area on activity 3's journal.
        Assert.True(again.ParentsCanvas.enabled);
        Assert.Equal(3, again.Parents.currentActivityIndex);
        Assert.NotNull(again.ParentsContent.GetComponentInChildren<JournalSection>());
        Assert.True(again.BackButton.gameObject.activeSelf);
        // Reading 0 rather than the -1 fallback shows the key exists and was set to 0 after the
        // return.
        Assert.Equal(0, PlayerPrefs.GetInt("ReturnToParents", -1));
    }

    // Language --------------------------------------------------------------------------------------------

    [Fact]
    public void LanguageSwitchChangesEverySpriteAndTextAndSurvivesARestart()
    {
        var m = StartMenu();
        var sprite = new GameObject("Sign");
        // Sign and Logo are built inactive and switched on after their sprites are set, so they
        // apply the current language on waking.
        sprite.SetActive(false);
        var rend = sprite.AddComponent<SpriteRenderer>();
        var ls = sprite.AddComponent<LocalizedSprite>();
        ls.english = BlankSprite();
        ls.spanish = BlankSprite();
        var imgGo = new GameObject("Logo");
        imgGo.SetActive(false);
        var img = imgGo.AddComponent<Image>();
        var lui = imgGo.AddComponent<LocalizedUIElement>();
        lui.englishSprite = BlankSprite();
        lui.spanishSprite = BlankSprite(8, 8);
        // setNative sizes the image to its sprite, so the 8 by 8 Spanish sprite gives a width of
        // 8.
        lui.setNative = true;
        sprite.SetActive(true);
        imgGo.SetActive(true);
        Assert.Same(ls.english, rend.sprite);

        Click(m.LanguageButton);
        Assert.Equal("es", LocalizationManager.Instance.Language);
        Assert.Same(ls.spanish, rend.sprite);
        Assert.Same(lui.spanishSprite, img.sprite);
        Assert.Equal(8f, img.rectTransform.sizeDelta.x);
        Assert.Equal(MainMenuScene.SpanishNames[(int)Middle(m)], m.SectionTitleText.text);

        // Reset keeps the same persistent data path, and the language read after it is still es.
        Host.Reset(Application.persistentDataPath);
        m = StartMenu();
        Assert.Equal("es", LocalizationManager.Instance.Language);
        Assert.Equal(MainMenuScene.SpanishNames[(int)Middle(m)], m.SectionTitleText.text);
        // Switching back updates the section title without a reload.
        LocalizationManager.Instance.SwitchLanguage();
        Assert.Equal(MainMenuScene.EnglishNames[(int)Middle(m)], m.SectionTitleText.text);
    }

    // Scene hops ------------------------------------------------------------------------------------------

    [Theory]
    [InlineData(0, "NextScene", 1)]
    [InlineData(2, "NextScene", 0)]
    [InlineData(0, "PreviousScene", 2)]
    [InlineData(2, "PreviousScene", 1)]
    [InlineData(1, "ReloadCurrentScene", 1)]
    public void CycleScenesGoesByBuildIndexWrappingAtBothEnds(int start, string method, int expected)
    {
        // A, B and C get build indices 0, 1 and 2.
        Host.SetScenes("A", "B", "C");
        int loads = 0;
        foreach (var n in new[] { "A", "B", "C" }) Host.SceneBuilders[n] = () => loads++;
        SceneManager.LoadScene(start);
        Host.Step();
        var cycle = new GameObject("Cycle").AddComponent<CycleScenes>();
        Host.Step();
        // The hop is sent by name. From 2, NextScene wraps to 0; from 0, PreviousScene wraps to 2.
        cycle.SendMessage(method);
        Host.Step();
        Assert.Equal(expected, SceneManager.GetActiveScene().buildIndex);
        // Two loads: the starting scene and the hop, with a reload counting as one.
        Assert.Equal(2, loads);
    }

    [Fact]
    public void FadeAndTransportFadesThenLoadsItsSceneAfterItsWait()
    {
        Host.SetScenes("Intro", "MainMenu");
        var go = new GameObject("Transport");
        go.SetActive(false);
        var fade = go.AddComponent<ScreenFade>();
        var hop = go.AddComponent<FadeAndTransport>();
        hop.screenFade = fade;
        hop.waitTime = 1.5f;
        hop.nextScene = "MainMenu";
        go.SetActive(true);
        Host.Advance(1.4f);
        // Before waitTime the direction is -1, and just after 1.5 s it is 1; the scene itself
        // changes only by 2.6 s.
        Assert.Equal(-1, fade.fadeDirection);
        Host.Advance(0.2f);
        Assert.Equal(1, fade.fadeDirection);
        Assert.NotEqual("MainMenu", SceneManager.GetActiveScene().name);
        Host.Advance(1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        AssertNoErrors();
    }

    // Analytics -------------------------------------------------------------------------------------------

    [Fact]
    public void ParentsAndJournalEventsReachAnalyticsWithReadableNames()
    {
        var m = StartMenu();
        Click(m.ParentsButton);
        Host.Advance(0.6f);
        Click(m.ActivityButtons[2]);
        Click(m.SectionButtons[2]);
        Host.Advance(0.5f);
        var journal = m.ParentsContent.GetComponentInChildren<JournalSection>();
        // Pressing the award button sends Award Sent with the label Star.
        journal.awardButton.OnPointerDown(new PointerEventData(EventSystem.current));
        journal.GoToStickerBook();
        var events = Events();
        Assert.Contains("Parents/Activity Buttons/" + MainMenuScene.EnglishNames[2], events);
        // The journal event has an empty label.
        Assert.Contains("Parents/Journal/", events);
        Assert.Contains("Parents/Award Sent/Star", events);
        Assert.Contains("Parents/Sticker Book/" + MainMenuScene.EnglishNames[2], events);
        // GetGameName turns a level name into a readable one.
        Assert.Equal("Ramp and Roll Up Close", m.Analytics.GetGameName("RR_UpClose"));
        Assert.Contains("MainMenu", m.Tracker.screens);
    }
}
