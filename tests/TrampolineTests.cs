// Trampoline layer (jobs 42-48): layout, More Apps from the stand-in server, scrolling, parents gate, top bar, station data.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using StandIn;
using UnityEngine;
using VELVATIX.Trampoline;
using Xunit;
using Bar = VELVATIX.Trampoline.TopBarButtonController.State;
using Button = VELVATIX.Trampoline.Button;
using Gate = VELVATIX.Trampoline.ParentsGate.State;

public class TrampolineTests : GameTest
{
    static readonly Lazy<int> Server = new Lazy<int>(() => MoreAppsServer.Start());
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
    readonly Texture2D blank = new Texture2D(1, 1);

    public TrampolineTests() { Proxy(Server.Value); }

    public override void Dispose() { base.Dispose(); Environment.SetEnvironmentVariable("http_proxy", null); }

    static void Proxy(int port) => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);

    static void Serve(string moreApps)
    {
        string dir = Directory.CreateTempSubdirectory("moreapps-").FullName, file = Path.Combine(dir, "trampoline", "moreapps", "ios");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, moreApps);
        Proxy(MoreAppsServer.Start(dir));
    }

    static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = V(x, y, z);
        return g;
    }

    static GameObject Mesh(string name, Transform parent) { var g = Go(name, parent); g.AddComponent<MeshRenderer>(); return g; }

    static TextMesh Text(string name, Transform parent) => Go(name, parent).AddComponent<TextMesh>();

    static T Box<T>(string name, Transform parent, float x, float y, float z, float w, float h, float cy = 0) where T : Component
    {
        var g = Go(name, parent, x, y, z);
        var b = g.AddComponent<BoxCollider>();
        (b.size, b.center) = (V(w, h, 0.1f), V(0, cy));
        return g.AddComponent<T>();
    }

    static Texture Tex(GameObject g) => g.GetComponent<Renderer>().material.mainTexture;

    // The title scene's Trampoline objects with their inspector fields; prefabs are templates under an inactive holder.
    void Build(int width = 1024, int height = 768, float dpi = 160f, bool download = true)
    {
        Host.SetScreen(width, height, dpi);
        var prefabs = new GameObject("Prefabs").transform;
        var root = new GameObject("Title");
        prefabs.gameObject.SetActive(false);
        root.SetActive(false);
        var r = root.transform;

        var feature = Box<LargeFeatureView>("Feature", prefabs, 0, 0, 0, 16, 7, -4);
        var ft = feature.transform;
        feature.gameObject.AddComponent<URLButton>();
        (feature.imageObject, feature.buttonObject, feature.buttonTextMesh) = (Mesh("Image", ft), Mesh("Btn", ft), Text("Text", ft));
        (feature.nextPosition, feature.defaultTexture) = (Go("Next", ft, 0, -8).transform, blank);
        var split = Go("Split", prefabs).AddComponent<SplitFeatureView>();
        split.leftButton = Box<URLButton>("Left", split.transform, -4.5f, -3, 0, 8, 6);
        split.rightButton = Box<URLButton>("Right", split.transform, 4.5f, -3, 0, 8, 6);
        (split.leftImageObject, split.rightImageObject, split.defaultTexture) = (split.leftButton.gameObject, split.rightButton.gameObject, blank);
        split.leftImageObject.AddComponent<MeshRenderer>();
        split.rightImageObject.AddComponent<MeshRenderer>();
        var icon = Box<AppIconView>("Icon", prefabs, 0, 0, 0, 1, 1);
        var it = icon.transform;
        icon.gameObject.AddComponent<URLButton>();
        (icon.iconObject, icon.shadowObject, icon.badgeObject) = (Mesh("Img", it), Go("Shadow", it), Mesh("Badge", it));
        (icon.nameTextMesh, icon.boldNameTextMesh, icon.descriptionTextMesh) = (Text("Name", it), Text("Bold", it), Text("Desc", it));
        var dot = Go("Dot", prefabs).AddComponent<CarouselIndicator>();
        (dot.meshObject, dot.onMaterial, dot.offMaterial) = (Mesh("M", dot.transform), new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")));
        var panel = Go("Panel", prefabs).AddComponent<PanelView>();
        var pt = panel.transform;
        (panel.nextPosition, panel.headerTextMesh, panel.descriptionTextMesh, panel.iconPrefab) = (Go("Next", pt).transform, Text("Header", pt), Text("Desc", pt), icon.gameObject);
        (panel.backgroundObject, panel.leftBlocker, panel.rightBlocker) = (Mesh("BG", pt), Go("LB", pt), Go("RB", pt));
        var carousel = panel.carousel = Box<HorizontalCarousel>("Carousel", pt, 0, 0, 1, 1000, 40, -10);
        (carousel.topTouchDownPoint, carousel.bottomTouchDownPoint) = (Go("Top", pt).transform, Go("Bottom", pt).transform);
        (carousel.indicatorPrefab, carousel.indicatorParent) = (dot.gameObject, Go("Dots", pt).transform);

        cam = Go("UI Camera", r, 0, 0, -10).AddComponent<Camera>();
        cam.orthographic = true;
        cam.gameObject.AddComponent<UICamera>();
        cam.gameObject.AddComponent<TouchInputHandler>().uiCamera = cam;
        ga = Go("Analytics", r).AddComponent<GoogleAnalyticsV4>();
        ga.gameObject.AddComponent<Analytics>().googleAnalytics = ga;
        (fade = Go("Fade", r).AddComponent<ScreenFade>()).fadeTexture = blank;
        (background = Go("Background", r, 0, 0, 20)).AddComponent<BackgroundImage>();
        (left = Go("Left", r, 0, 1)).AddComponent<Anchor>().type = Anchor.Type.OnlyLeft;
        (corner = Go("Corner", r)).AddComponent<Anchor>().type = Anchor.Type.BottomRight;

        scroll = Box<VerticalScroll>("More Apps View", r, 0, -50, 0, 1000, 1000);
        scroll.childCarousels = new System.Collections.Generic.List<HorizontalCarousel>();
        view = Go("More Apps Controller", r).AddComponent<MoreAppsViewController>();
        (view.verticalScrollObject, view.verticalScroll) = (scroll.gameObject, scroll);
        var head = (header = Go("Header", scroll.transform, 0, 0, -1)).AddComponent<MoreAppsHeader>();
        header.AddComponent<Anchor>().type = Anchor.Type.OnlyRight;
        (head.headerBar, head.velvatixLogo, head.textMesh) = (Mesh("Bar", header.transform), Go("Logo", header.transform), Text("Title", header.transform));
        maPull = Box<MoreAppsPullButton>("Pull", header.transform, 0, 0, 0, 1, 1);
        (head.textObject, head.pullButton, maPull.moreAppsViewController) = (head.textMesh.gameObject, maPull.gameObject, view);
        maButton = Box<MoreAppsButton>("More Apps Button", corner.transform, 0, 0, 0, 1, 1);
        (maButton.iconObject, maButton.badgeObject, maButton.moreAppsViewController) = (Mesh("Icon", maButton.transform), Mesh("Badge", maButton.transform), view);

        var holder = Go("More Apps Data", r);
        data = holder.AddComponent<MoreAppsData>();
        (json = holder.AddComponent<JSONToData>()).moreAppsData = data;
        (json.localizationData = loc = holder.AddComponent<LocalizationData>()).stationLogoObject = Mesh("Station Logo", r);
        var textures = holder.AddComponent<TextureDownloader>();
        (textures.moreAppsData, textures.localizationData, data.moreAppsButton, maButton.moreAppsData) = (data, loc, maButton, data);
        if (download) holder.AddComponent<DataDownloader>().jsonToData = json;
        var builder = holder.AddComponent<MoreAppsViewBuilder>();
        (builder.moreAppsData, builder.verticalScrollParentObject, builder.verticalScroll) = (data, scroll.gameObject, scroll);
        (builder.largeFeaturePrefab, builder.splitFeaturePrefab, builder.panelPrefab) = (feature.gameObject, split.gameObject, panel.gameObject);

        gate = Box<ParentsGate>("Parents Gate", r, 0, -60, -5, 20, 10);
        gate.pushedPosition = V(0, 0, -5);
        Box<ParentGatePullButton>("Close", gate.transform, 8, 4, -0.1f, 1, 1).parentsGate = gate;
        Box<ParentGateLanguageButton>("Language", gate.transform, -8, 4, -0.1f, 1, 1).parentsGate = gate;
        foreach (var b in gate.GetComponentsInChildren<Button>(true)) b.ignoreParentGate = true;

        topBar = Go("Top Bar", r);
        topBar.AddComponent<TopBar>().backgroundObject = Go("Top BG", topBar.transform);
        bar = Go("Top Bar Button Controller", topBar.transform).AddComponent<TopBarButtonController>();
        (settingsView, parentsView) = (Go("Settings View", r, 0, -50), Go("Parents View", r, 0, -50));
        (bar.verticalScrollObjectSettings, bar.verticalScrollObjectParents) = (settingsView, parentsView);
        (bar.verticalScrollSettings, bar.verticalScrollParents) = (settingsView.AddComponent<VerticalScroll>(), parentsView.AddComponent<VerticalScroll>());
        (bar.moreAppsController, bar.moreAppsViewController, maButton.topBarButtonController) = (view, view, bar);
        Box<SettingsPullButton>("Close", settingsView.transform, 0, -1, -1, 1, 1).topBarButtonController = bar;
        Box<ParentsPullButton>("Close", parentsView.transform, 0, -1, -1, 1, 1).topBarButtonController = bar;
        root.SetActive(true);
    }

    TopBarButton AddTopBarButton(TopBarButtonType type)
    {
        var b = Box<TopBarButton>(type.ToString(), bar.transform, -4, 0, 0, 2, 1);
        (b.type, b.buttonController) = (type, bar);
        return b;
    }

    static void StepUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Thread.Sleep(2);
            Host.Step();
        }
    }

    void Touch(Vector3 world, TouchPhase phase)
    {
        Vector3 s = cam.WorldToScreenPoint(world);
        Host.SetTouches(new Touch(0, new Vector2(s.x, s.y), phase));
        Host.Step();
    }

    void Drag(Vector3 from, Vector3 to, int frames = 10, float hold = 0f)
    {
        Touch(from, TouchPhase.Began);
        Host.Advance(hold);
        for (int i = 1; i <= frames; i++) Touch(Vector3.Lerp(from, to, (float)i / frames), TouchPhase.Moved);
        Touch(to, TouchPhase.Ended);
    }

    static Vector3 At(Component c) => c.transform.TransformPoint(c.GetComponent<BoxCollider>().center);

    void Tap(Component c, float hold = 0.1f) => Drag(At(c), At(c), 0, hold);

    string[] Events() => ga.events.Select(e => e.GetEventAction() + "/" + e.GetEventLabel()).ToArray();

    void OpenMoreApps()
    {
        StepUntil(() => data.hasFinishedGeneratingView);
        Host.Advance(2f);
        Tap(maButton);
        Host.Advance(0.6f);
        Assert.Equal(MoreAppsViewController.State.Pushed, view.state);
    }

    static string Panel(string type, int apps, string description = "Short.") => "{\"type\":\"" + type + "\",\"header_text\":\"H\",\"description\":\"" + description + "\",\"apps\":["
        + string.Join(",", Enumerable.Range(0, apps).Select(i => "{\"name\":\"App " + i + "\",\"image\":\"http://api.moreapps.example/" + i + ".png\",\"link\":\"http://apps.example/" + i + "\"}")) + "]}";

    static string MoreApps(params string[] blocks) =>
        "{\"header_color\":\"102030\",\"background_color\":\"FFFFFF\",\"panel_title_color\":\"000000\",\"blocks\":[" + string.Join(",", blocks) + "]}";

    const string Stations = "{\"country\":\"US\",\"state\":\"OR\",\"zipcode\":\"97201\",\"stations\":[[\"kaaa\",\"A\"],[\"kbbb\",\"B\"],[]]}";

    [Fact]
    public void LayoutFollowsTheScreen()
    {
        Build(2048, 1536, 264f);
        Host.Advance(1f);
        float size = ScreenSettings.currentSettings.orthographicSize, h = ScreenSettings.currentSettings.topBarHeight;
        Assert.Equal((AspectRatio.Four_Three, ScreenType.Tablet, size), (UICamera.aspectRatio, UICamera.screenType, cam.orthographicSize));
        Assert.Equal((V(-size * 4 / 3, 1), V(size * 4 / 3, -size)), (left.transform.position, corner.transform.position));
        Assert.Equal((V(size * 4, size * 2, 1), V(0, size)), (background.transform.localScale, topBar.transform.position));
        Assert.Equal((h, V(50, 1, h), V(-h / 2, -h / 2, -0.5f)), (topBar.transform.GetChild(0).localScale.z, header.transform.Find("Bar").localScale, maPull.transform.localPosition));
        Assert.Equal(0.5f, GUI.color.a, 2);
        Host.Advance(1.5f);
        Assert.Equal(0f, GUI.color.a);
        fade.fadeDirection = ScreenFade.FadeDirection.In;
        Host.Advance(1f);
        Assert.Equal(0.5f, GUI.color.a, 2);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(2000, 1000, 400f, AspectRatio.Two_One, ScreenType.Phone)]
    [InlineData(1790, 1000, 400f, AspectRatio.Sixteen_Nine, ScreenType.Phone)]
    [InlineData(1600, 1000, 100f, AspectRatio.Sixteen_Ten, ScreenType.Tablet)]
    [InlineData(1500, 1000, 400f, AspectRatio.Three_Two, ScreenType.Phone)]
    [InlineData(1340, 1000, 0f, AspectRatio.Four_Three, ScreenType.Tablet)]
    [InlineData(1010, 1000, 400f, AspectRatio.Square, ScreenType.Phone)]
    [InlineData(760, 1000, 100f, AspectRatio.Three_Four, ScreenType.Tablet)]
    [InlineData(670, 1000, 400f, AspectRatio.Two_Three, ScreenType.Phone)]
    [InlineData(620, 1000, 400f, AspectRatio.Ten_Sixteen, ScreenType.Phone)]
    [InlineData(560, 1000, 400f, AspectRatio.Nine_Sixteen, ScreenType.Phone)]
    [InlineData(500, 1000, 49f, AspectRatio.One_Two, ScreenType.Phone)]
    public void AspectRatioAndScreenTypeFollowThresholds(int w, int h, float dpi, AspectRatio ratio, ScreenType type)
    {
        Build(w, h, dpi, false);
        Assert.Equal((ratio, type), (UICamera.aspectRatio, UICamera.screenType));
    }

    [Fact]
    public void MoreAppsDataComesFromTheServer()
    {
        Build();
        StepUntil(() => data.hasFinishedPopulatingData);
        var blocks = data.viewBlocks;
        Assert.Equal(Enumerable.Range(1, 5), blocks.Select(b => (int)b.type));
        Assert.Equal(Enumerable.Range(0, 5), blocks.Select(b => b.index));
        Assert.Equal((Color)new Color32(0x1E, 0x88, 0xE5, 255), data.headerColor);
        Assert.Equal(("http://apps.example/feature", "Get it now", "http://apps.example/split-right"), (blocks[0].featureLinkURL, blocks[0].featureButtonText, blocks[1].splitRightLinkURL));
        Assert.Equal(new[] { "App A", "App B", "App C" }, blocks[2].appList.Select(a => a.name));
        Assert.EndsWith("/images/app-badge.png", blocks[2].appList[0].badgeURL);
        Assert.Null(blocks[4].appList[1].description);
        AssertNoErrors();
    }

    [Theory]
    [InlineData("{ \"blocks\": [ ")]
    [InlineData("{ \"header_color\": \"000000\", \"background_color\": \"FFFFFF\", \"panel_title_color\": \"000000\" }")]
    public void BrokenOrEmptyDataBuildsNothing(string moreApps)
    {
        Serve(moreApps);
        Build();
        StepUntil(() => data.viewBlocks != null);
        Host.Advance(2f);
        Assert.Equal((0, false, false), (data.viewBlocks.Count, data.hasFinishedPopulatingData, data.hasFinishedGeneratingView));
        Assert.Equal(moreApps.EndsWith(" "), Host.Log.Contains("String is not JSON"));
        Assert.Empty(scroll.GetComponentsInChildren<URLButton>());
        AssertNoErrors();
    }

    [Fact]
    public void MoreAppsViewIsBuiltTexturedAndPushed()
    {
        Build();
        StepUntil(() => data.hasFinishedGeneratingView);
        var blocks = data.viewBlocks;
        Assert.Equal(new[] { PanelType.SevenColumn_OneRow, PanelType.SevenColumn_OneRow, PanelType.Large_FiveColumns_OneRow }
            .Select(PanelSettings.GetSettingsForType), blocks.Skip(2).Select(b => b.panelView.panelSettings));
        Assert.Equal(("Get it now", "Fresh games for curious kids."), (blocks[0].largeFeatureView.buttonTextMesh.text, blocks[2].panelView.descriptionTextMesh.text));
        var large = blocks[4].appList[0].appIconView;
        Assert.Equal(("App B", "Mix colours and light."), (large.boldNameTextMesh.text, large.descriptionTextMesh.text));
        Assert.Empty(scroll.GetComponentsInChildren<CarouselIndicator>());
        int placed = 0, most = 0;
        var clock = Stopwatch.StartNew();
        while (placed < 13 && clock.Elapsed.TotalSeconds < 10)
        {
            Thread.Sleep(40);
            Host.Step();
            int now = UnityEngine.Object.FindObjectsOfType<Renderer>().Count(x => x.sharedMaterial?.mainTexture?.width > 1);
            (most, placed) = (Math.Max(most, now - placed), now);
        }
        Assert.Equal((13, 2), (placed, most));
        Assert.Equal((8, 6), (Tex(blocks[0].largeFeatureView.imageObject).width, Tex(blocks[1].splitFeatureView.rightImageObject).width));
        Assert.Equal(new[] { true, false, false }, blocks[2].appList.Select(a => a.appIconView.badgeObject.activeSelf));
        Assert.Equal((2, 4), (Tex(blocks[2].appList[0].appIconView.badgeObject).width, Tex(blocks[2].appList[0].appIconView.iconObject).width));
        Assert.True(maButton.badgeObject.activeSelf && data.hasFinishedPopulatingMoreAppsButtonTexture);
        Host.Advance(2f);
        Assert.Equal((V(0, 0, 6), Vector3.zero), (maButton.transform.localPosition, maButton.transform.localEulerAngles));
        Tap(maButton);
        Host.Advance(0.6f);
        Assert.Equal((MoreAppsViewController.State.Pushed, cam.orthographicSize, "MoreApps/Open"), (view.state, scroll.transform.position.y, Events().Single()));
        Tap(maPull);
        Host.Advance(0.8f);
        Assert.Equal((MoreAppsViewController.State.Pulled, -cam.orthographicSize - 1), (view.state, scroll.transform.position.y));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(2000, 1000, 400f, "panel_single_row", 9, 1, PanelType.FourColumn_OneRow, 3)]
    [InlineData(600, 1000, 400f, "panel_prefer_two_rows", 3, 1, PanelType.ThreeColumn_OneRow, 0)]
    [InlineData(600, 1000, 400f, "panel_prefer_two_rows", 7, 12, PanelType.ThreeColumn_TwoRows, 2)]
    [InlineData(768, 1024, 160f, "panel_prefer_two_rows", 5, 1, PanelType.FiveColumn_OneRow, 0)]
    [InlineData(1024, 768, 160f, "panel_prefer_two_rows", 15, 20, PanelType.SevenColumn_TwoRows, 2)]
    [InlineData(768, 1024, 160f, "panel_large_icons", 4, 1, PanelType.Large_FourColumns_OneRow, 0)]
    [InlineData(768, 1024, 160f, "panel_large_icons", 5, 1, PanelType.Large_FourColumns_TwoRows, 0)]
    [InlineData(1024, 768, 160f, "panel_large_icons", 6, 1, PanelType.Large_FiveColumns_TwoRows, 0)]
    public void PanelLayoutFollowsScreenAppCountAndDescription(int w, int h, float dpi, string type, int apps, int words, PanelType expected, int dots)
    {
        Build(w, h, dpi, false);
        string text = string.Join(" ", Enumerable.Repeat("science", words));
        json.CreateMoreAppsDataFromJSONString(MoreApps(Panel(type, apps, text)));
        Host.Step();
        var panel = data.viewBlocks[0].panelView;
        var s = PanelSettings.GetSettingsForType(expected);
        Assert.Same(s, panel.panelSettings);
        Assert.Equal(dots, panel.GetComponentsInChildren<CarouselIndicator>().Length);
        var lines = panel.descriptionTextMesh.text.Split('\n');
        Assert.All(lines, l => Assert.InRange(l.Length, 1, s.descriptionMaxCharactersPerLine));
        Assert.Equal(text, string.Join(" ", lines));
        float grow = lines.Length > 1 ? s.iconTopMargin - s.iconTopMarginTwoDescriptionLines : 0;
        int perPanel = s.rows * s.columns, inPanel = (apps - 1) % perPanel;
        var last = data.viewBlocks[0].appList[apps - 1].appIconView.transform.localPosition;
        Assert.Equal((apps - 1) / perPanel * 20 + (inPanel % s.columns + 0.5f) * 16f / s.columns - 8, last.x, 3);
        Assert.Equal(s.iconTopMargin - grow + s.iconRowOffset * (inPanel / s.columns), last.y, 3);
        Assert.Equal(-s.backgroundHeight - grow - (dots > 0 ? 0.5f : 0f), panel.nextPosition.localPosition.y, 3);
        Assert.Equal(s.useIconDescription, data.viewBlocks[0].appList[0].appIconView.nameTextMesh == null);
    }

    [Fact]
    public void DragsScrollSlideClampAndTurnPanels()
    {
        Serve(MoreApps(Panel("panel_single_row", 9), Panel("panel_single_row", 3), Panel("panel_single_row", 3), Panel("panel_single_row", 3)));
        Build(2000, 1000, 400f);
        OpenMoreApps();
        var carousel = data.viewBlocks[0].panelView.carousel;
        var dots = data.viewBlocks[0].panelView.GetComponentsInChildren<CarouselIndicator>();
        foreach (var (to, panel) in new[] { (-4f, 1), (-4f, 2), (-4f, 2), (2.5f, 2), (12f, 1) })
        {
            Drag(V(4, 0), V(to, 0));
            Host.Advance(2f);
            Assert.Equal(panel * -20f, carousel.transform.localPosition.x);
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i == panel), dots.Select(d => d.meshObject.GetComponent<Renderer>().sharedMaterial == d.onMaterial));
        }

        float top = scroll.transform.position.y;
        var icon = data.viewBlocks[0].appList[4].appIconView;
        Vector3 at = At(icon);
        Drag(at, at + V(0, 3), 30);
        Assert.InRange(scroll.transform.position.y, top + 2.9f, top + 3.3f);
        Host.Advance(3f);
        Assert.InRange(scroll.transform.position.y, top + 4, scroll.maxPosition - 1);
        Assert.Equal((Gate.Inactive, 1), (ParentsGate.state, Events().Length));
        Assert.Equal(2 + 8.5f + 3 * 8 - top, scroll.maxPosition);
        Drag(V(0, -5), V(0, 5), 8);
        Host.Advance(3f);
        Assert.Equal(scroll.maxPosition, scroll.transform.position.y);
        Drag(V(0, 5), V(0, -5), 8);
        Host.Advance(3f);
        Assert.Equal(top, scroll.transform.position.y);

        Tap(icon);
        Assert.Equal(Gate.Pushed, ParentsGate.state);
        Drag(at, at + V(0, 3), 30);
        Drag(V(4, 0), V(-4, 0));
        Host.Advance(2f);
        Assert.Equal((top, -20f), (scroll.transform.position.y, carousel.transform.localPosition.x));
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
        if (block == 2)
        {
            Drag(V(0, -4), V(0, 4), 30);
            Host.Advance(4f);
        }
        Tap(scroll.GetComponentsInChildren<URLButton>().First(b => b.url == url && b.blockIndex == block));
        Assert.Equal((Gate.Pushed, url), (ParentsGate.state, gate.url));
        Assert.Equal(new[] { "MoreApps/Open", click, "Parent_Gate/Open" }, Events());
        Host.Advance(0.6f);
        Tap(gate);
        Assert.Equal(("Parent_Gate/Fail", Gate.Pushed, 0), (Events().Last(), ParentsGate.state, Host.OpenedURLs.Count));
        Tap(gate, 3.5f);
        Assert.Equal(("Parent_Gate/Pass", url), (Events().Last(), Host.OpenedURLs.Single()));
        Host.Advance(1f);
        Assert.Equal((Gate.Inactive, V(0, -60, -5)), (ParentsGate.state, gate.transform.position));
        AssertNoErrors();
    }

    [Fact]
    public void GateButtonsCloseItAndSwitchLanguageAndUngatedLinksOpenAtOnce()
    {
        Build();
        OpenMoreApps();
        var feature = data.viewBlocks[0].largeFeatureView.GetComponent<URLButton>();
        Tap(feature);
        Host.Advance(0.6f);
        Tap(gate.GetComponentInChildren<ParentGateLanguageButton>());
        Assert.Equal("es", LocalizationManager.Instance.Language);
        Tap(gate.GetComponentInChildren<ParentGatePullButton>());
        Host.Advance(1f);
        Assert.Equal((Gate.Inactive, V(0, -60, -5), 0), (ParentsGate.state, gate.transform.position, Host.OpenedURLs.Count));
        feature.requireParentsGate = false;
        Tap(feature);
        Assert.Equal((Gate.Inactive, feature.url), (ParentsGate.state, Host.OpenedURLs.Single()));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(TopBarButtonType.Settings_Circle, Bar.SettingsPushed, "Settings/Open")]
    [InlineData(TopBarButtonType.Parents_Bar, Bar.ParentsPushed, "Parents/Open")]
    [InlineData(TopBarButtonType.Supervision_Bar, Bar.SupervisionPushed, "SuperVision/Open")]
    [InlineData(TopBarButtonType.InAppPurchase_Bar, Bar.InAppPurchasePushed, "MoreApps/Open")]
    public void TopBarButtonPushesItsViewAndPullButtonBringsItDown(TopBarButtonType type, Bar pushed, string log)
    {
        Build();
        var button = AddTopBarButton(type);
        Host.Step();
        Tap(button);
        Assert.Equal((pushed, log), (bar.state, Events().Single()));
        var shown = pushed == Bar.SettingsPushed ? settingsView : pushed == Bar.ParentsPushed ? parentsView : null;
        if (shown == null) return;
        Host.Advance(0.6f);
        Assert.Equal(V(0, cam.orthographicSize), shown.transform.position);
        Tap(shown.GetComponentInChildren<Button>());
        Host.Advance(0.8f);
        Assert.Equal((Bar.Idle, V(0, -cam.orthographicSize - 1)), (bar.state, shown.transform.position));
        AssertNoErrors();
    }

    [Fact]
    public void TopBarAndMoreAppsWaitForEachOther()
    {
        Build();
        var settings = AddTopBarButton(TopBarButtonType.Settings_Bar);
        OpenMoreApps();
        Tap(settings);
        Assert.Equal(Bar.Idle, bar.state);
        Tap(maPull);
        Host.Advance(0.8f);
        Tap(settings);
        Tap(maButton);
        Host.Advance(0.6f);
        Assert.Equal((Bar.SettingsPushed, MoreAppsViewController.State.Pulled), (bar.state, view.state));
        AssertNoErrors();
    }

    [Fact]
    public void StationListFillsLocalizationAndFetchesTheLogo()
    {
        Build(download: false);
        json.CreateLocalizationDataFromJSONString(Stations);
        Assert.Equal(("US", "OR", "97201"), (loc.country, loc.state, loc.zipcode));
        Assert.Equal(new[] { "kaaa", "kbbb" }, loc.stations.Select(s => s.callLetters));
        StepUntil(() => Tex(loc.stationLogoObject)?.width > 1);
        Assert.Equal((4, 2), (Tex(loc.stationLogoObject).width, Tex(loc.stationLogoObject).height));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CallsignParsersFillStationsWithoutFetchingLogos(bool auto)
    {
        Build(download: false);
        if (auto) json.CreateLocalizationDataFromAutoJSONString(Stations);
        else json.CreateLocalizationDataFromZipcodeJSONString(Stations);
        Host.Advance(0.5f);
        Assert.Equal(new[] { "kaaa", "kbbb" }, loc.stations.Select(s => s.callSign));
        Assert.Equal((true, false, auto ? "97201" : null), (loc.hasFinishedPopulatingCallsigns, loc.hasFinishedPopulatingStations, loc.zipcode));
        Assert.Null(Tex(loc.stationLogoObject));
        AssertNoErrors();
    }

    [Theory]
    [InlineData("1E88E5", 0x1E, 0x88, 0xE5)]
    [InlineData("ff00a0", 0xFF, 0x00, 0xA0)]
    public void HexStringsBecomeOpaqueColours(string hex, byte r, byte g, byte b) =>
        Assert.Equal((Color)new Color32(r, g, b, 255), HexToColor.ColorFromHexString(hex));
}
