// Trampoline layer: layout, More Apps from the stand-in server, scrolling, parents gate, top bar, station data.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using StandIn;
using UnityEngine;
using VELVATIX.Trampoline;
using Xunit;
using Bar = VELVATIX.Trampoline.TopBarButtonController.State;
using Button = VELVATIX.Trampoline.Button;
using Gate = VELVATIX.Trampoline.ParentsGate.State;
using More = VELVATIX.Trampoline.MoreAppsViewController.State;
using static Xunit.Assert;

/// <summary>
/// Tests for the Trampoline layer on a title scene that Build puts together by hand. More Apps data
/// and textures come over HTTP through http_proxy, which points at a local server. Taps and drags
/// are sent as touches, one Host frame per touch.
/// </summary>
public class TrampolineTests : GameTest
{
    /// <summary>
    /// The local More Apps server starts once, on first use, and is shared by every test; Value is
    /// the port it listens on.
    /// </summary>
    static readonly Lazy<int> Server = new Lazy<int>(() => MoreAppsServer.Start());
    /// <summary>
    /// The 1x1 texture used as every default texture. Any renderer whose texture is wider than 1
    /// therefore holds a downloaded one.
    /// </summary>
    readonly Texture2D blank = new Texture2D(1, 1);
    Camera cam;
    MoreAppsData data;
    JSONToData json;
    LocalizationData loc;
    MoreAppsViewController view;
    VerticalScroll scroll;
    MoreAppsButton maButton;
    MoreAppsPullButton maPull;
    ParentsGate gate;
    TopBarButtonController bar;
    GoogleAnalyticsV4 ga;
    ScreenFade fade;
    GameObject background, left, corner, header, topBar, settingsView, parentsView;

    /// <summary>
    /// Each test routes HTTP through the local server; Dispose clears the variable after
    /// Host.Reset.
    /// </summary>
    public TrampolineTests() { Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Value); }

    public override void Dispose() { base.Dispose(); Environment.SetEnvironmentVariable("http_proxy", null); }

    static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

    /// <summary>
    /// Child object at a local position, with an optional MeshRenderer for objects that later
    /// receive textures or materials.
    /// </summary>
    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool mesh = false)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = V(x, y, z);
        if (mesh) g.AddComponent<MeshRenderer>();
        return g;
    }

    static GameObject Mesh(string name, Transform parent) => Go(name, parent, 0, 0, 0, true);

    static TextMesh Text(string name, Transform parent) => Go(name, parent).AddComponent<TextMesh>();

    /// <summary>
    /// Adds a BoxCollider of w by h (0.1 deep) with its centre moved by cy on y, then component T.
    /// Touches hit this collider, and At(Component) aims at its centre.
    /// </summary>
    static T Box<T>(string name, Transform parent, float x, float y, float z, float w, float h, float cy = 0, bool mesh = false) where T : Component
    {
        var g = Go(name, parent, x, y, z, mesh);
        var b = g.AddComponent<BoxCollider>();
        (b.size, b.center) = (V(w, h, 0.1f), V(0, cy));
        return g.AddComponent<T>();
    }

    static Texture Tex(GameObject g) => g.GetComponent<Renderer>().material.mainTexture;

    // The title scene's Trampoline objects with their inspector fields; prefabs are templates under an inactive holder.
    void Build(int width = 1024, int height = 768, float dpi = 160f, bool download = true)
    {
        // The screen is set before any object exists, so layout code sees this size and dpi from
        // the start.
        Host.SetScreen(width, height, dpi);
        Transform p = new GameObject("Prefabs").transform, r = new GameObject("Title").transform, t;
        // Both roots start inactive. Prefabs stay inactive templates, and the title root is
        // activated only at the end of Build, so components wake with their fields already set.
        p.gameObject.SetActive(false);
        r.gameObject.SetActive(false);
        // Feature prefab: a 16x7 collider centred 4 below its origin, and a Next point 8 below
        // that marks where the following block starts.
        var feature = Box<URLButton>("Feature", p, 0, 0, 0, 16, 7, -4).gameObject.AddComponent<LargeFeatureView>();
        t = feature.transform;
        (feature.imageObject, feature.buttonObject, feature.buttonTextMesh) = (Mesh("Image", t), Mesh("Btn", t), Text("Text", t));
        (feature.nextPosition, feature.defaultTexture) = (Go("Next", t, 0, -8).transform, blank);
        // Split prefab: two 8x6 buttons at x = ±4.5, 3 below the origin; each button object is
        // also its image object.
        var split = Go("Split", p).AddComponent<SplitFeatureView>();
        t = split.transform;
        (split.leftButton, split.rightButton) = (Box<URLButton>("L", t, -4.5f, -3, 0, 8, 6, 0, true), Box<URLButton>("R", t, 4.5f, -3, 0, 8, 6, 0, true));
        (split.leftImageObject, split.rightImageObject, split.defaultTexture) = (split.leftButton.gameObject, split.rightButton.gameObject, blank);
        var icon = Box<URLButton>("Icon", p, 0, 0, 0, 1, 1).gameObject.AddComponent<AppIconView>();
        t = icon.transform;
        (icon.iconObject, icon.shadowObject, icon.badgeObject) = (Mesh("Img", t), Go("Shadow", t), Mesh("Badge", t));
        (icon.nameTextMesh, icon.boldNameTextMesh, icon.descriptionTextMesh) = (Text("Name", t), Text("Bold", t), Text("Desc", t));
        var dot = Go("Dot", p).AddComponent<CarouselIndicator>();
        (dot.meshObject, dot.onMaterial, dot.offMaterial) = (Mesh("M", dot.transform), new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")));
        var panel = Go("Panel", p).AddComponent<PanelView>();
        t = panel.transform;
        (panel.nextPosition, panel.headerTextMesh, panel.descriptionTextMesh, panel.iconPrefab) = (Go("Next", t).transform, Text("Header", t), Text("Desc", t), icon.gameObject);
        (panel.backgroundObject, panel.leftBlocker, panel.rightBlocker) = (Mesh("BG", t), Go("LB", t), Go("RB", t));
        // The carousel collider is 1000 wide and 40 tall, centred 10 below, so horizontal drags
        // across the whole row reach it.
        var carousel = panel.carousel = Box<HorizontalCarousel>("Carousel", t, 0, 0, 1, 1000, 40, -10);
        (carousel.topTouchDownPoint, carousel.bottomTouchDownPoint) = (Go("Top", t).transform, Go("Bottom", t).transform);
        (carousel.indicatorPrefab, carousel.indicatorParent) = (dot.gameObject, Go("Dots", t).transform);

        (cam = Go("UI Camera", r, 0, 0, -10).AddComponent<Camera>()).orthographic = true;
        cam.gameObject.AddComponent<UICamera>();
        cam.gameObject.AddComponent<TouchInputHandler>().uiCamera = cam;
        ga = Go("Analytics", r).AddComponent<GoogleAnalyticsV4>();
        ga.gameObject.AddComponent<Analytics>().googleAnalytics = ga;
        (fade = Go("Fade", r).AddComponent<ScreenFade>()).fadeTexture = blank;
        (background = Go("Background", r, 0, 0, 20)).AddComponent<BackgroundImage>();
        (left = Go("Left", r, 0, 1)).AddComponent<Anchor>().type = Anchor.Type.OnlyLeft;
        (corner = Go("Corner", r)).AddComponent<Anchor>().type = Anchor.Type.BottomRight;

        // The More Apps scroll rests 50 below the origin. Its 1000x1000 collider takes the
        // vertical drags.
        scroll = Box<VerticalScroll>("More Apps View", r, 0, -50, 0, 1000, 1000);
        scroll.childCarousels = new System.Collections.Generic.List<HorizontalCarousel>();
        view = Go("More Apps Controller", r).AddComponent<MoreAppsViewController>();
        (view.verticalScrollObject, view.verticalScroll) = (scroll.gameObject, scroll);
        // The header sits in front of the scroll at z -1 and is anchored to the right; the pull
        // button is inside it.
        var head = (header = Go("Header", scroll.transform, 0, 0, -1)).AddComponent<MoreAppsHeader>();
        header.AddComponent<Anchor>().type = Anchor.Type.OnlyRight;
        t = header.transform;
        (head.headerBar, head.velvatixLogo, head.textMesh, maPull) = (Mesh("Bar", t), Go("Logo", t), Text("Title", t), Box<MoreAppsPullButton>("Pull", t, 0, 0, 0, 1, 1));
        (head.textObject, head.pullButton, maPull.moreAppsViewController) = (head.textMesh.gameObject, maPull.gameObject, view);
        t = (maButton = Box<MoreAppsButton>("More Apps Button", corner.transform, 0, 0, 0, 1, 1)).transform;
        (maButton.iconObject, maButton.badgeObject, maButton.moreAppsViewController) = (Mesh("Icon", t), Mesh("Badge", t), view);

        // One object holds the data chain: JSONToData fills MoreAppsData and LocalizationData,
        // TextureDownloader fetches textures, and MoreAppsViewBuilder turns blocks into views
        // under the scroll.
        var holder = Go("More Apps Data", r);
        data = holder.AddComponent<MoreAppsData>();
        (json = holder.AddComponent<JSONToData>()).moreAppsData = data;
        (json.localizationData = loc = holder.AddComponent<LocalizationData>()).stationLogoObject = Mesh("Station Logo", r);
        var textures = holder.AddComponent<TextureDownloader>();
        (textures.moreAppsData, textures.localizationData, data.moreAppsButton, maButton.moreAppsData) = (data, loc, maButton, data);
        // Without the downloader, tests feed JSON by calling JSONToData directly.
        if (download) holder.AddComponent<DataDownloader>().jsonToData = json;
        var builder = holder.AddComponent<MoreAppsViewBuilder>();
        (builder.moreAppsData, builder.verticalScrollParentObject, builder.verticalScroll) = (data, scroll.gameObject, scroll);
        (builder.largeFeaturePrefab, builder.splitFeaturePrefab, builder.panelPrefab) = (feature.gameObject, split.gameObject, panel.gameObject);

        (gate = Box<ParentsGate>("Parents Gate", r, 0, -60, -5, 20, 10)).pushedPosition = V(0, 0, -5);
        Box<ParentGatePullButton>("Close", gate.transform, 8, 4, -0.1f, 1, 1).parentsGate = gate;
        Box<ParentGateLanguageButton>("Language", gate.transform, -8, 4, -0.1f, 1, 1).parentsGate = gate;
        // The gate's own buttons ignore the parents gate, so they still take taps while it is
        // pushed.
        foreach (var b in gate.GetComponentsInChildren<Button>(true)) b.ignoreParentGate = true;

        (topBar = Go("Top Bar", r)).AddComponent<TopBar>().backgroundObject = Go("Top BG", topBar.transform);
        bar = Go("Top Bar Button Controller", topBar.transform).AddComponent<TopBarButtonController>();
        (bar.verticalScrollSettings, bar.verticalScrollParents) = (Box<VerticalScroll>("Settings View", r, 0, -50, 0, 40, 40), Box<VerticalScroll>("Parents View", r, 0, -50, 0, 40, 40));
        (settingsView, parentsView) = (bar.verticalScrollSettings.gameObject, bar.verticalScrollParents.gameObject);
        (bar.verticalScrollObjectSettings, bar.verticalScrollObjectParents) = (settingsView, parentsView);
        // The settings and parents scrolls have no carousels and a minPosition of 6.5, the height
        // the top-bar test expects after a long downward drag.
        foreach (var s in new[] { bar.verticalScrollSettings, bar.verticalScrollParents }) (s.childCarousels, s.minPosition) = (new System.Collections.Generic.List<HorizontalCarousel>(), 6.5f);
        (bar.moreAppsController, bar.moreAppsViewController, maButton.topBarButtonController) = (view, view, bar);
        Box<SettingsPullButton>("Close", settingsView.transform, 0, -1, -1, 1, 1).topBarButtonController = bar;
        Box<ParentsPullButton>("Close", parentsView.transform, 0, -1, -1, 1, 1).topBarButtonController = bar;
        // Activating the root starts every component with all its references in place.
        r.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds a top-bar button 4 left of the controller with a 2x1 collider; only tests that need one
    /// call this.
    /// </summary>
    TopBarButton AddTopBarButton(TopBarButtonType type)
    {
        var b = Box<TopBarButton>(type.ToString(), bar.transform, -4, 0, 0, 2, 1);
        (b.type, b.buttonController) = (type, bar);
        return b;
    }

    /// <summary>
    /// Runs frames until done holds, sleeping 2 ms between frames so downloads progress in real
    /// time. Fails after 10 real seconds.
    /// </summary>
    static void StepUntil(Func<bool> done)
    {
        for (var clock = Stopwatch.StartNew(); !done(); Host.Step())
        {
            True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Sends one touch with id 0 at the screen point of a world point, then runs one frame.
    /// </summary>
    void Touch(Vector3 world, TouchPhase phase)
    {
        Vector3 s = cam.WorldToScreenPoint(world);
        Host.SetTouches(new Touch(0, new Vector2(s.x, s.y), phase));
        Host.Step();
    }

    /// <summary>
    /// Began at from, an optional hold of game time, frames moves lerped toward to, then Ended at
    /// to. With 0 frames this is a tap in place.
    /// </summary>
    void Drag(Vector3 from, Vector3 to, int frames = 10, float hold = 0f)
    {
        Touch(from, TouchPhase.Began);
        Host.Advance(hold);
        for (int i = 1; i <= frames; i++) Touch(Vector3.Lerp(from, to, (float)i / frames), TouchPhase.Moved);
        Touch(to, TouchPhase.Ended);
    }

    /// <summary>
    /// World centre of the component's collider, where taps land.
    /// </summary>
    static Vector3 At(Component c) => c.transform.TransformPoint(c.GetComponent<BoxCollider>().center);

    /// <summary>
    /// Taps hold for 0.1 s by default; the gate test holds 3.5 s to pass it.
    /// </summary>
    void Tap(Component c, float hold = 0.1f) => Drag(At(c), At(c), 0, hold);

    /// <summary>
    /// Analytics events as "action/label" strings in the order they were sent.
    /// </summary>
    string[] Events() => ga.events.Select(e => e.GetEventAction() + "/" + e.GetEventLabel()).ToArray();

    /// <summary>
    /// Waits for the generated view, allows 2 s before tapping, then gives the push 0.6 s and
    /// asserts it finished.
    /// </summary>
    void OpenMoreApps()
    {
        StepUntil(() => data.hasFinishedGeneratingView);
        Host.Advance(2f);
        Tap(maButton);
        Host.Advance(0.6f);
        Equal(More.Pushed, view.state);
    }

    static string Panel(string type, int apps, string text = "Short.") => ("{'type':'" + type + "','header_text':'H','description':'" + text + "','apps':[" + string.Join(",",
        Enumerable.Range(0, apps).Select(i => "{'name':'App " + i + "','image':'http://api.moreapps.example/" + i + ".png','link':'http://apps.example/" + i + "'}")) + "]}").Replace('\'', '"');

    /// <summary>
    /// Wraps blocks in a More Apps document with fixed header, background and title colours.
    /// </summary>
    static string MoreApps(params string[] blocks) =>
        "{\"header_color\":\"102030\",\"background_color\":\"FFFFFF\",\"panel_title_color\":\"000000\",\"blocks\":[" + string.Join(",", blocks) + "]}";

    /// <summary>
    /// The third station entry is empty; the parser tests expect only the first two to be kept.
    /// </summary>
    const string Stations = "{'country':'US','state':'OR','zipcode':'97201','stations':[['kaaa','A'],['kbbb','B'],[]]}";

    /// <summary>
    /// Each row gives a screen size and dpi with the aspect ratio and screen type expected;
    /// 1010x1000 at dpi 0 is expected to count as Square and Tablet.
    /// </summary>
    [Theory]
    [InlineData(2048, 1536, 264f, AspectRatio.Four_Three, ScreenType.Tablet)]
    [InlineData(2000, 1000, 400f, AspectRatio.Two_One, ScreenType.Phone)]
    [InlineData(1010, 1000, 0f, AspectRatio.Square, ScreenType.Tablet)]
    [InlineData(760, 1000, 400f, AspectRatio.Three_Four, ScreenType.Phone)]
    [InlineData(500, 1000, 49f, AspectRatio.One_Two, ScreenType.Phone)]
    public void LayoutFollowsTheScreen(int w, int ht, float dpi, AspectRatio ratio, ScreenType type)
    {
        Build(w, ht, dpi, false);
        Host.Advance(1f);
        // edge is the camera's half-width: orthographic size times width over height.
        float size = ScreenSettings.currentSettings.orthographicSize, h = ScreenSettings.currentSettings.topBarHeight, edge = size * w / ht;
        Equal((ratio, type, size), (UICamera.aspectRatio, UICamera.screenType, cam.orthographicSize));
        // The left anchor sits on the left edge and keeps its y of 1, the corner anchor on the
        // bottom right, and the background is scaled to 4 by 2 times the size.
        Equal((V(-edge, 1), V(edge, -size), V(size * 4, size * 2, 1)), (left.transform.position, corner.transform.position, background.transform.localScale));
        // The top bar and header bar heights are held in their z scales, and the pull button sits
        // half a bar height left and down.
        Equal((V(0, size), h, h, V(-h / 2, -h / 2, -0.5f)), (topBar.transform.position, topBar.transform.GetChild(0).localScale.z, header.transform.Find("Bar").localScale.z, maPull.transform.localPosition));
        // One second in, the fade is half through; it is clear after 2.5 s, and one second of
        // fading back in returns it to half.
        Equal(0.5f, GUI.color.a, 2);
        Host.Advance(1.5f);
        Equal(0f, GUI.color.a);
        fade.fadeDirection = ScreenFade.FadeDirection.In;
        Host.Advance(1f);
        Equal(0.5f, GUI.color.a, 2);
        AssertNoErrors();
    }

    [Fact]
    public void MoreAppsDataComesFromTheServer()
    {
        Build();
        // Waits for the real download from the local server.
        StepUntil(() => data.hasFinishedPopulatingData);
        var b = data.viewBlocks;
        // Five blocks whose types are 1 to 5 in order and whose index equals their position.
        Equal(Enumerable.Range(1, 5).Select(i => (i, i - 1)), b.Select(x => ((int)x.type, x.index)));
        Equal((Color)new Color32(0x1E, 0x88, 0xE5, 255), data.headerColor);
        Equal(("http://apps.example/feature", "Get it now", "http://apps.example/split-right"), (b[0].featureLinkURL, b[0].featureButtonText, b[1].splitRightLinkURL));
        Equal(new[] { "App A", "App B", "App C" }, b[2].appList.Select(a => a.name));
        // Badge URLs are kept as given, and a missing description stays null.
        Equal((true, null), (b[2].appList[0].badgeURL.EndsWith("/app-badge.png"), b[4].appList[1].description));
        AssertNoErrors();
    }

    [Theory]
    [InlineData("{ \"blocks\": [ ")]
    [InlineData("{ \"header_color\": \"000000\", \"background_color\": \"FFFFFF\", \"panel_title_color\": \"000000\" }")]
    public void BrokenOrEmptyDataBuildsNothing(string moreApps)
    {
        Build(download: false);
        json.CreateMoreAppsDataFromJSONString(moreApps);
        Host.Advance(2f);
        // Neither input yields blocks or finished flags: the first is cut off inside the array and
        // the second has no blocks at all.
        Equal((0, false, false), (data.viewBlocks.Count, data.hasFinishedPopulatingData, data.hasFinishedGeneratingView));
        // Only the truncated input, the one ending in a space, logs "String is not JSON".
        Equal(moreApps.EndsWith(" "), Host.Log.Contains("String is not JSON"));
        Empty(scroll.GetComponentsInChildren<URLButton>());
        AssertNoErrors();
    }

    [Fact]
    public void MoreAppsViewIsBuiltTexturedAndPushed()
    {
        Build();
        StepUntil(() => data.hasFinishedGeneratingView);
        var blocks = data.viewBlocks;
        // From block 2 on, the blocks are panels whose settings are those of these types.
        Equal(new[] { PanelType.SevenColumn_OneRow, PanelType.SevenColumn_OneRow, PanelType.Large_FiveColumns_OneRow }
            .Select(PanelSettings.GetSettingsForType), blocks.Skip(2).Select(b => b.panelView.panelSettings));
        Equal("Get it now", blocks[0].largeFeatureView.buttonTextMesh.text);
        // placed is the latest count of textured renderers, and most is the largest rise between
        // two polls.
        int placed = 0, most = 0;
        StepUntil(() =>
        {
            Thread.Sleep(40);
            // A texture wider than 1 can only be a downloaded one, since every default is the 1x1
            // blank.
            int now = UnityEngine.Object.FindObjectsOfType<Renderer>().Count(x => x.sharedMaterial?.mainTexture?.width > 1);
            (most, placed) = (Math.Max(most, now - placed), now);
            // Polls every 40 ms until all 13 renderers are textured.
            return placed == 13;
        });
        // Textures must arrive one or two per poll, not all at once.
        InRange(most, 1, 2);
        var a = blocks[2].appList[0].appIconView;
        Equal((8, 6, 2, 4), (Tex(blocks[0].largeFeatureView.imageObject).width, Tex(blocks[1].splitFeatureView.rightImageObject).width, Tex(a.badgeObject).width, Tex(a.iconObject).width));
        // Only the first app in the block shows a badge.
        Equal(new[] { true, false, false }, blocks[2].appList.Select(x => x.appIconView.badgeObject.activeSelf));
        True(maButton.badgeObject.activeSelf && data.hasFinishedPopulatingMoreAppsButtonTexture);
        OpenMoreApps();
        // After the push, the More Apps button is at z 6, the scroll's top is at the camera's top
        // edge, and one Open event has been sent.
        Equal((V(0, 0, 6), cam.orthographicSize, "MoreApps/Open"), (maButton.transform.localPosition, scroll.transform.position.y, Events().Single()));
        Tap(maPull);
        Host.Advance(0.8f);
        // Pulling moves the scroll one unit below the bottom edge.
        Equal((More.Pulled, -cam.orthographicSize - 1), (view.state, scroll.transform.position.y));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(2000, 1000, 400f, "panel_single_row", 9, 1, PanelType.FourColumn_OneRow, 3)]
    [InlineData(600, 1000, 400f, "panel_prefer_two_rows", 7, 12, PanelType.ThreeColumn_TwoRows, 2)]
    [InlineData(600, 1000, 400f, "panel_prefer_two_rows", 3, 1, PanelType.ThreeColumn_OneRow, 0)]
    [InlineData(1024, 768, 160f, "panel_prefer_two_rows", 15, 20, PanelType.SevenColumn_TwoRows, 2)]
    [InlineData(768, 1024, 160f, "panel_large_icons", 4, 1, PanelType.Large_FourColumns_OneRow, 0)]
    public void PanelLayoutFollowsScreenAppCountAndDescription(int w, int h, float dpi, string type, int apps, int words, PanelType expected, int dots)
    {
        Build(w, h, dpi, false);
        // The description repeats one word words times so the panel has to wrap it.
        string text = string.Join(" ", Enumerable.Repeat("science", words));
        json.CreateMoreAppsDataFromJSONString(MoreApps(Panel(type, apps, text)));
        Host.Step();
        var panel = data.viewBlocks[0].panelView;
        var s = PanelSettings.GetSettingsForType(expected);
        Same(s, panel.panelSettings);
        Equal(dots, panel.GetComponentsInChildren<CarouselIndicator>().Length);
        var lines = panel.descriptionTextMesh.text.Split('\n');
        // Every wrapped line is non-empty and within the type's limit, and rejoining with spaces
        // gives back the text, so no words are lost.
        All(lines, l => InRange(l.Length, 1, s.descriptionMaxCharactersPerLine));
        Equal(text, string.Join(" ", lines));
        // More than one description line moves the icons by the difference between the two top
        // margins.
        float grow = lines.Length > 1 ? s.iconTopMargin - s.iconTopMarginTwoDescriptionLines : 0;
        // Worked case, first row: 9 apps, 4 per page, so the last app is on page 2 at slot 0,
        // giving x = 2·20 + 0.5·16/4 - 8 = 34.
        int perPanel = s.rows * s.columns, inPanel = (apps - 1) % perPanel;
        var last = data.viewBlocks[0].appList[apps - 1].appIconView.transform.localPosition;
        // Pages are 20 apart, and each page spreads its columns evenly over 16 units starting at
        // -8.
        Equal((apps - 1) / perPanel * 20 + (inPanel % s.columns + 0.5f) * 16f / s.columns - 8, last.x, 3);
        // Each full row above the icon adds one row offset.
        Equal(s.iconTopMargin - grow + s.iconRowOffset * (inPanel / s.columns), last.y, 3);
        // The next block starts below the background, moved down by the same growth and by 0.5
        // more when dots are shown.
        Equal(-s.backgroundHeight - grow - (dots > 0 ? 0.5f : 0f), panel.nextPosition.localPosition.y, 3);
        // Types with icon descriptions have no name text mesh.
        Equal(s.useIconDescription, data.viewBlocks[0].appList[0].appIconView.nameTextMesh == null);
    }

    [Fact]
    public void DragsScrollSlideClampAndTurnPanels()
    {
        Build(2000, 1000, 400f, false);
        // On this screen the 9-app panel has 3 pages (as in the layout theory's first row),
        // followed by three short panels that give the scroll height.
        json.CreateMoreAppsDataFromJSONString(MoreApps(Panel("panel_single_row", 9), Panel("panel_single_row", 3), Panel("panel_single_row", 3), Panel("panel_single_row", 3)));
        OpenMoreApps();
        var carousel = data.viewBlocks[0].panelView.carousel;
        var dots = data.viewBlocks[0].panelView.GetComponentsInChildren<CarouselIndicator>();
        // Drags from x 4: two left drags reach page 2 and a third stays there, a 1.5 drag right
        // does not turn, and an 8 drag right goes back one page. Exactly one dot is lit.
        foreach (var (to, panel) in new[] { (-4f, 1), (-4f, 2), (-4f, 2), (2.5f, 2), (12f, 1) })
        {
            Drag(V(4, 0), V(to, 0));
            Host.Advance(2f);
            Equal(panel * -20f, carousel.transform.localPosition.x);
            Equal(Enumerable.Range(0, 3).Select(i => i == panel), dots.Select(d => d.meshObject.GetComponent<Renderer>().sharedMaterial == d.onMaterial));
        }

        float top = scroll.transform.position.y;
        var icon = data.viewBlocks[0].appList[4].appIconView;
        Vector3 at = At(icon);
        // A 3-unit upward drag that starts on an icon scrolls the view by about 3 instead of
        // tapping.
        Drag(at, at + V(0, 3), 30);
        InRange(scroll.transform.position.y, top + 2.9f, top + 3.3f);
        // After release the scroll moves on by itself, but it stays at least 1 below the maximum.
        Host.Advance(3f);
        InRange(scroll.transform.position.y, top + 4, scroll.maxPosition - 1);
        // The gate stayed inactive and only the Open event exists, so the drag clicked nothing.
        Equal((Gate.Inactive, 1, 2 + 8.5f + 3 * 8 - top), (ParentsGate.state, Events().Length, scroll.maxPosition));
        // Long drags up and down clamp at the maximum and at the top.
        foreach (var (dy, end) in new[] { (10, scroll.maxPosition), (-10, top) })
        {
            Drag(V(0, -dy / 2), V(0, dy / 2), 8);
            Host.Advance(3f);
            Equal(end, scroll.transform.position.y);
        }

        // A real tap on the icon pushes the gate; after that, both drags leave the scroll and
        // carousel where they were.
        Tap(icon);
        Equal(Gate.Pushed, ParentsGate.state);
        Drag(at, at + V(0, 3), 30);
        Drag(V(4, 0), V(-4, 0));
        Host.Advance(2f);
        Equal((top, -20f), (scroll.transform.position.y, carousel.transform.localPosition.x));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(0, "http://apps.example/feature", "Feature/AppName")]
    [InlineData(1, "http://apps.example/split-left", "Split_Feature_0/AppName")]
    [InlineData(2, "http://apps.example/app-b", "Large_Icons/App B")]
    public void LinksOpenOnlyThroughTheParentsGate(int block, string url, string click)
    {
        Build();
        OpenMoreApps();
        // The third block starts lower, so the view is scrolled up first.
        if (block == 2)
        {
            Drag(V(0, -4), V(0, 4), 30);
            Host.Advance(4f);
        }
        var link = scroll.GetComponentsInChildren<URLButton>().First(b => b.url == url && b.blockIndex == block);
        Tap(link);
        // Tapping a link only pushes the gate and stores its URL; nothing opens yet.
        Equal((Gate.Pushed, url), (ParentsGate.state, gate.url));
        Equal(new[] { "MoreApps/Open", click, "Parent_Gate/Open" }, Events());
        Host.Advance(0.6f);
        // A short tap on the gate fails it, and the language button switches to "es" while the
        // gate stays pushed.
        Tap(gate);
        Tap(gate.GetComponentInChildren<ParentGateLanguageButton>());
        Equal(("Parent_Gate/Fail", Gate.Pushed, 0, "es"), (Events().Last(), ParentsGate.state, Host.OpenedURLs.Count, LocalizationManager.Instance.Language));
        Tap(gate.GetComponentInChildren<ParentGatePullButton>());
        Host.Advance(1f);
        // Closing pulls the gate back to its rest position without opening anything.
        Equal((Gate.Inactive, V(0, -60, -5), 0), (ParentsGate.state, gate.transform.position, Host.OpenedURLs.Count));
        Tap(link);
        Host.Advance(0.6f);
        // A 3.5 s hold passes the gate and opens the stored URL exactly once.
        Tap(gate, 3.5f);
        Equal(("Parent_Gate/Pass", url), (Events().Last(), Host.OpenedURLs.Single()));
        Host.Advance(1f);
        Equal((Gate.Inactive, V(0, -60, -5)), (ParentsGate.state, gate.transform.position));
        // Without the gate requirement, the link opens directly and the gate stays inactive.
        link.requireParentsGate = false;
        Tap(link);
        Equal((Gate.Inactive, 2), (ParentsGate.state, Host.OpenedURLs.Count));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(TopBarButtonType.Settings_Circle, Bar.SettingsPushed, "Settings/Open")]
    [InlineData(TopBarButtonType.Parents_Bar, Bar.ParentsPushed, "Parents/Open")]
    [InlineData(TopBarButtonType.Supervision_Bar, Bar.SupervisionPushed, "SuperVision/Open")]
    [InlineData(TopBarButtonType.InAppPurchase_Bar, Bar.InAppPurchasePushed, "InAppPurchase/Open")]
    public void TopBarButtonPushesItsViewAndPullButtonBringsItDown(TopBarButtonType type, Bar pushed, string log)
    {
        Build();
        var button = AddTopBarButton(type);
        OpenMoreApps();
        // While More Apps is pushed, this tap logs nothing. After More Apps is pulled the button
        // pushes its view, and the later More Apps tap is ignored, so only two events exist.
        Tap(button);
        Tap(maPull);
        Host.Advance(0.8f);
        Tap(button);
        Tap(maButton);
        Equal((pushed, log, 2, More.Pulled), (bar.state, Events().Last(), Events().Length, view.state));
        // Only settings and parents have scroll views in this scene.
        var shown = pushed == Bar.SettingsPushed ? settingsView : pushed == Bar.ParentsPushed ? parentsView : null;
        if (shown != null)
        {
            Host.Advance(0.6f);
            // The pushed view's top lines up with the camera's top edge.
            Equal(V(0, cam.orthographicSize), shown.transform.position);
            Drag(V(0, -4), V(0, 0));
            True(shown.transform.position.y > cam.orthographicSize + 3.5f);
            // A long downward drag leaves the view, once settled, at y 6.5, the minPosition set in
            // Build.
            Drag(V(0, 5), V(0, -5));
            Host.Advance(1f);
            Equal(V(0, 6.5f), shown.transform.position);
            // The view's close button pulls it one unit below the bottom edge, disables its scroll
            // and returns the bar to Idle.
            Tap(shown.GetComponentInChildren<Button>());
            Host.Advance(0.8f);
            Equal((Bar.Idle, V(0, -cam.orthographicSize - 1), VerticalScroll.State.Disabled), (bar.state, shown.transform.position, shown.GetComponent<VerticalScroll>().state));
        }
        AssertNoErrors();
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void StationParsersFillLocalizationAndTheFullOneFetchesTheLogo(int parser)
    {
        Build(download: false);
        // Parser index 0 is the full parser, 1 the auto parser and 2 the zipcode parser, all fed
        // the same station data.
        new Action<string>[] { json.CreateLocalizationDataFromJSONString, json.CreateLocalizationDataFromAutoJSONString, json.CreateLocalizationDataFromZipcodeJSONString }[parser](Stations.Replace('\'', '"'));
        // The full parser fills callLetters and the others callSign; the empty entry is dropped in
        // each case.
        Equal(new[] { "kaaa", "kbbb" }, loc.stations.Select(s => parser == 0 ? s.callLetters : s.callSign));
        // Only the full and auto parsers keep the zipcode, and only the full one marks stations as
        // finished.
        Equal((parser < 2 ? "97201" : null, parser == 0), (loc.zipcode, loc.hasFinishedPopulatingStations));
        // Only the full parser fetches a logo; the others get half a second to show that none
        // arrives.
        if (parser > 0) Host.Advance(0.5f);
        else StepUntil(() => Tex(loc.stationLogoObject) != null);
        Equal(parser == 0 ? 8 : 0, Tex(loc.stationLogoObject)?.width * Tex(loc.stationLogoObject)?.height ?? 0);
        AssertNoErrors();
    }
    // Every panel type's settings hold the columns and rows its name gives.
    [Fact]
    public void PanelSettingsOfEachTypeFollowItsName()
    {
        // Settings must be initialized before they are looked up.
        PanelSettings.Initialize();
        string[] numbers = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven" };
        foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
        {
            if (type == PanelType.None) continue;
            // Number words in the type name, in order: Large_FiveColumns_OneRow gives 5 then 1.
            // FindIndex gives -1 for words such as Large, and n > 0 drops those.
            var words = type.ToString().Split('_').Select(w => Array.FindIndex(numbers, n => w.StartsWith(n))).Where(n => n > 0).ToArray();
            var s = PanelSettings.GetSettingsForType(type);
            Equal(words, new[] { s.columns, s.rows });
        }
    }

    [Theory]
    [InlineData("1E88E5", 0x1E, 0x88, 0xE5)]
    [InlineData("ff0080", 0xFF, 0x00, 0x80)]
    public void HexToColorReadsRedGreenBlue(string hex, int r, int g, int b) =>
        Equal(new Color(r / 255f, g / 255f, b / 255f, 1f), HexToColor.ColorFromHexString(hex));
}
