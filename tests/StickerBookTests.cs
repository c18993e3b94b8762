// Sticker book: stickers, drawing and the saved page.
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Section = MainMenuManager.SubMenuSection;

/// <summary>
/// Tests for StickerBookManager against a scene assembled by hand. Build wires a manager with two
/// sticker sets, a drawer of three tools and a sticker-button template. Each test then drives it
/// through direct handler calls and Host frames, and checks the placed sprites, strokes, button
/// state or saved page.
/// </summary>
public class StickerBookTests : GameTest
{
    /// <summary>
    /// Reflection flags for the static OnBackPressed field, the private defaultDrawingColor field
    /// and the private static Clicked method.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
    /// <summary>
    /// Ink colours for the two pen tools, in drawer order; tool i gets Inks[i % 2], and the drawing
    /// test compares stroke start colours against this array.
    /// </summary>
    static readonly Color[] Inks = { Color.red, Color.blue };
    /// <summary>
    /// Shortcut to the singleton; it is only usable after Build has made the manager and stepped a
    /// frame.
    /// </summary>
    static StickerBookManager M => StickerBookManager.Instance;

    // PersistentUI.OnBackPressed is static: a page never left by back would stay subscribed.
    public override void Dispose() { typeof(PersistentUI).GetField("OnBackPressed", Hidden).SetValue(null, null); base.Dispose(); }

    /// <summary>
    /// A fresh pointer event tied to the current EventSystem, handed straight to handler methods
    /// rather than routed through real input.
    /// </summary>
    static PointerEventData Ptr() => new PointerEventData(EventSystem.current);
    /// <summary>
    /// Passes only if the component's world position is within 0.001 of (x, y, 0), so z must be 0
    /// as well.
    /// </summary>
    static void Near(float x, float y, Component c) => Assert.True(Vector3.Distance(new Vector3(x, y, 0f), c.transform.position) < 1e-3f);
    /// <summary>
    /// Makes a named RectTransform object, optionally under parent, and adds T to it, so UI
    /// components get a RectTransform rather than a plain Transform.
    /// </summary>
    static T Ui<T>(string name, Transform parent = null) where T : Component => Make<RectTransform>(name, parent).gameObject.AddComponent<T>();
    // The inspector's call on the template: OnClickedSticker with this button, remapped on each clone.
    static void Clicked(Button b) => M.OnClickedSticker(b);

    /// <summary>
    /// Builds a set of blank 100x100 sprites for one section. The background colour's red channel
    /// is stickers / 4: 0.5 for 2 stickers and 0.75 for 3, so the two sets' camera colours differ.
    /// The background object is named after the section so its "(Clone)" can be found.
    /// </summary>
    static StickerBookSet Set(Section section, int stickers)
    {
        var set = ScriptableObject.CreateInstance<StickerBookSet>();
        (set.Section, set.BackgroundColor, set.Background) = (section, new Color(stickers / 4f, 0f, 1f), new GameObject(section + "Bg"));
        set.Stickers = Enumerable.Range(0, stickers).Select(_ => BlankSprite(100, 100)).ToList();
        return set;
    }

    // Sets: GEARUP with 2 stickers, WEATHERCONTROL with 3. Drawer tools: two inks, then the eraser.
    static void Build(Section current, int max = 2)
    {
        // Set statically before the manager exists, so it is already in place when the last step
        // of Build runs the new manager.
        StickerBookManager.CurrentSection = current;
        var tools = new UniversalUIButton[3];
        // Tools 0 and 1 select their ink icon through SelectColor, and tool 2 selects the eraser.
        // With stayPressed set, the drawing test expects a chosen tool to keep its down image
        // until another tool is pressed.
        for (int i = 0; i < 3; i++)
        {
            (tools[i] = Ui<UniversalUIButton>("Tool")).mode = UniversalUIButton.RevealMode.SCALE;
            tools[i].gameObject.AddComponent<Image>();
            // The icon is the tool's first child. Its colour is the ink SelectColor receives, and
            // the default drawing colour is taken from the first tool's icon by the same child
            // index.
            var icon = Ui<Image>("Ink", tools[i].transform);
            icon.color = Inks[i % 2];
            var press = tools[i].gameObject.AddComponent<BigPressyButton>();
            (press.upImage, press.downImage, press.buttonIcon, press.stayPressed) = (BlankSprite(), BlankSprite(), icon.rectTransform, true);
            press.mouseDown.AddListener(i < 2 ? () => M.SelectColor(icon) : () => M.SelectEraser());
        }
        // The drawer has no main buttons; the three tools are its sub buttons. Its drawerContent
        // also serves as the container the manager fills with sticker buttons.
        var drawer = Make<UniversalUIDrawer>();
        (drawer.mainButtons, drawer.subButtons, drawer.mainItemDrawer, drawer.drawerContent) = (new UniversalUIButton[0], tools, Make<RectTransform>(), Make<RectTransform>());
        // Template for the sticker buttons; the first child image of each clone is where Art reads
        // that slot's sprite.
        var template = Ui<StickerButton>("Button");
        Ui<Image>("Art", template.transform);
        // CreateDelegate closes the static Clicked over the template's new Button, giving a
        // UnityAction whose call passes that Button to OnClickedSticker, as a persistent inspector
        // call would.
        template.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), template.gameObject.AddComponent<Button>(), typeof(StickerBookTests).GetMethod(nameof(Clicked), Hidden)));
        // The sticker template sits on the "Dragged" sorting layer. The tests expect a sticker
        // there while it is carried and on "Default" once it is dropped.
        var sticker = Make<SpriteRenderer>();
        sticker.sortingLayerName = "Dragged";
        template.gameObject.SetActive(false);
        sticker.gameObject.SetActive(false);

        // GEARUP is set 0 with 2 stickers and WEATHERCONTROL is set 1 with 3. max is how many
        // stickers one button places before the drag test sees it used up.
        var m = Make<StickerBookManager>();
        (m.StickerSets, m.UIDrawer, m.Camera, m.MaxStickersPerButton, m.Drawing) = (new[] { Set(Section.GEARUP, 2), Set(Section.WEATHERCONTROL, 3) }, drawer, Make<Camera>(), max, Make<DrawingTool>());
        (m.StickerButtonContainer, m.StickerButtonTemplate, m.StickerContainer, m.StickerTemplate) = (drawer.drawerContent, (RectTransform)template.transform, new GameObject("Page").transform, sticker);
        (m.AwardSticker, m.StickerPlacementVariation, m.HideFromScreenshot, m.Drawing.page) = (BlankSprite(100, 100), new Vector2(0.5f, 0.5f), new[] { drawer.gameObject }, m.StickerContainer);
        (m.Camera.orthographic, m.Camera.transform.position) = (true, Vector3.back);
        // The private default ink is the first tool's icon, so turning the pen on starts with
        // Inks[0].
        typeof(StickerBookManager).GetField("defaultDrawingColor", Hidden).SetValue(m, tools[0].transform.GetChild(0).GetComponent<Image>());
        // One frame lets the manager start with every field set; buttons, camera colour and
        // background are read only after this.
        Host.Step();
    }

    /// <summary>
    /// Slot i is the container's i-th child; when the award sticker is shown, slot 0 holds it.
    /// </summary>
    static StickerButton Slot(int i) => M.StickerButtonContainer.GetChild(i).GetComponent<StickerButton>();
    static Image Art(int i) => Slot(i).transform.GetChild(0).GetComponent<Image>();
    static SpriteRenderer[] Stickers() => M.StickerContainer.GetComponentsInChildren<SpriteRenderer>();
    static LineRenderer[] Strokes() => M.StickerContainer.GetComponentsInChildren<LineRenderer>();
    static Sprite Face(BigPressyButton b) => b.GetComponent<Image>().sprite;

    /// <summary>
    /// Moves the mouse to world (x, y), presses or releases button 0 only when down is given, then
    /// runs one frame so the manager sees the change.
    /// </summary>
    static void Mouse(float x, float y, bool? down = null) { Host.MousePosition = At(x, y); if (down != null) Host.SetMouseButton(0, down.Value); Host.Step(); }

    // As the drawing surface's pointer-down and drag events call them.
    static void Line(float x0, float y0, float x1, float y1)
    {
        // One pen-down at the start point and one move to the end point, so each call yields a
        // stroke of two points.
        Host.MousePosition = At(x0, y0);
        M.PenDown();
        Host.MousePosition = At(x1, y1);
        M.PenMove();
    }

    /// <summary>
    /// expected is the set index: WEATHERCONTROL loads set 1, and Space, for which no set is built,
    /// gets set 0.
    /// </summary>
    [Theory]
    [InlineData(Section.WEATHERCONTROL, false, 1)]
    [InlineData(Section.WEATHERCONTROL, true, 1)]
    [InlineData(Section.Space, false, 0)]
    public void TheSectionsSetIsLoadedAwardFirst(Section current, bool award, int expected)
    {
        // The section's award flag must be stored before Build, because the buttons are created on
        // its first step.
        if (award) PlayerPrefs.SetInt(current + "_Award", 1);
        Build(current);
        var set = M.StickerSets[expected];
        var art = Enumerable.Range(0, M.StickerButtonContainer.childCount).Select(i => Art(i).sprite);
        // With the award, its sprite comes first and the set's stickers follow in order, e.g. 1 +
        // 3 = 4 slots for WEATHERCONTROL.
        Assert.Equal((award ? new[] { M.AwardSticker } : new Sprite[0]).Concat(set.Stickers), art);
        Assert.True(set.BackgroundColor == M.Camera.backgroundColor && GameObject.Find(set.Background.name + "(Clone)"));
        AssertNoErrors();
    }

    [Fact]
    public void AClickOrAnUpwardDragOnAButtonPlacesASticker()
    {
        Build(Section.GEARUP);
        // A click places a sticker near the page centre, within the 0.5 placement variation.
        Slot(0).OnPointerClick(Ptr());
        var first = Stickers().Single();
        Assert.True(Mathf.Abs(first.transform.position.x) <= 0.5f && Mathf.Abs(first.transform.position.y) <= 0.5f);
        Assert.Same(Art(0).sprite, first.sprite);

        // An upward drag places the second one under the pointer; it follows until release.
        Mouse(2f, 1f, true);
        // A delta of (1, 6), mostly upward, makes the drag pull a sticker out of the button;
        // pointerPress and position are filled in as the event system would.
        var drag = Ptr();
        (drag.pointerPress, drag.position, drag.delta) = (Slot(0).gameObject, At(2f, 1f), new Vector2(1f, 6f));
        Slot(0).OnBeginDrag(drag);
        var second = Stickers().Single(s => s != first);
        Near(2f, 1f, second);
        // While the mouse is held the sticker follows to (1, 2). After the release, the move to
        // (-3, 3) leaves it at (1, 2).
        Mouse(1f, 2f);
        Mouse(1f, 2f, false);
        Mouse(-3f, 3f);
        Near(1f, 2f, second);
        Assert.Equal("Default", second.sortingLayerName);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(-3f, true, true)]
    [InlineData(-3f, false, false)]
    [InlineData(0f, true, false)]
    public void ADropBelowTheLineWithTheDrawerOpenReturnsTheSticker(float y, bool drawerOpen, bool returned)
    {
        // With max 1, the first click uses the only sticker the button has.
        Build(Section.GEARUP, max: 1);
        Slot(0).OnPointerClick(Ptr());
        var sticker = Stickers().Single();
        // Closing the drawer happens before the half-second advance, so its movement has settled
        // before the drop.
        if (!drawerOpen) M.UIDrawer.ToggleDrawer(false);
        Host.Advance(0.5f);
        // Picked up where it was gripped and carried.
        Mouse(sticker.transform.position.x + 0.25f, sticker.transform.position.y, true);
        Assert.Equal("Dragged", sticker.sortingLayerName);
        // The 0.25 grip offset is kept while carrying, so a sticker that is kept ends at x = 2.25
        // - 0.25 = 2.
        Mouse(2.25f, y);
        Mouse(2.25f, y, false);
        Host.Advance(0.5f);
        // A returned sticker has been destroyed, so Unity's null comparison is true.
        if (returned) Assert.True(sticker == null); else Near(2f, y, sticker);
        // Used up, the button's art hid and it shrank to nothing; a returned sticker brings it back.
        Assert.Equal((returned, returned ? 100f : 0f), (Art(0).enabled, ((RectTransform)Slot(0).transform).sizeDelta.x));
        // Its count went back down: the button places a sticker again only when returned.
        Slot(0).OnPointerClick(Ptr());
        // When returned, the click adds a new sticker that differs from the destroyed one;
        // otherwise the only sticker is still the old one.
        Assert.Equal(returned, Stickers().Single() != sticker);
        AssertNoErrors();
    }

    [Fact]
    public void PenDrawsInTheChosenInkEraserRubsOutToggleStops()
    {
        Build(Section.GEARUP);
        // The tools' press buttons in drawer order: first ink, second ink, eraser.
        var tools = M.UIDrawer.subButtons.Select(b => b.GetComponent<BigPressyButton>()).ToArray();
        M.UIDrawer.ToggleButtons(); // the drawing button: tools out, pen on in the first ink
        M.ToggleDrawing();
        Assert.Same(tools[0].downImage, Face(tools[0]));
        Line(0f, 0f, 1f, 0f);
        // Pressing the second ink switches the pen's colour and raises the first tool's image.
        tools[1].OnPointerDown(Ptr());
        Assert.Same(tools[0].upImage, Face(tools[0]));
        Line(0f, 2f, 1f, 2f);
        var strokes = Strokes();
        // One stroke per Line call, in drawing order, each in the ink active at the time.
        Assert.Equal(Inks, strokes.Select(s => s.startColor));
        Assert.Equal(2, strokes[1].positionCount);

        tools[2].OnPointerDown(Ptr());
        Assert.Same(tools[1].upImage, Face(tools[1]));
        // The eraser path from (3, 0) to (0.1, 0) crosses the first stroke at y = 0 but not the
        // second at y = 2; the extra step lets the removal take effect.
        Line(3f, 0f, 0.1f, 0f);
        Host.Step();
        Assert.Equal(new[] { strokes[1] }, Strokes());

        // Toggling the drawer and drawing again turns the pen off, so the next Line adds no
        // stroke.
        tools[0].OnPointerDown(Ptr());
        M.UIDrawer.ToggleButtons();
        M.ToggleDrawing();
        Line(1f, 2f, 2f, 2f);
        Host.Step();
        Assert.Equal(new[] { strokes[1] }, Strokes());
        AssertNoErrors();
    }

    [Fact]
    public void BackSavesThePageAsAPngWhileTheUiIsHidden()
    {
        // An 800x600 screen; the saved PNG must come out at this size.
        Host.SetScreen(800, 600, 160f);
        var ui = Make<AudioSource>().gameObject.AddComponent<PersistentUI>();
        (ui.backButton, ui.parentsButton, ui.loadingGraphic, ui.fadeOverlay) = (new GameObject(), new GameObject(), new GameObject(), Ui<Image>("Fade"));
        Build(Section.GEARUP);
        // Nothing has been saved yet, so there is no page to load.
        Assert.Null(StickerBookManager.LoadImage());

        // Within the back call, the persistent UI and the drawer are hidden and no file exists
        // yet.
        ui.OnBackButton();
        Assert.False(ui.gameObject.activeSelf || M.UIDrawer.gameObject.activeSelf || System.IO.File.Exists(StickerBookManager.GetImagePath()));
        // After one frame the PNG has been written and the hidden objects are shown again.
        Host.Step();
        Assert.True(ui.gameObject.activeSelf && M.UIDrawer.gameObject.activeSelf);
        var page = StickerBookManager.LoadImage();
        Assert.Equal((800, 600), (page.width, page.height));
        AssertNoErrors();
    }
}
