// Dragging and tapping, UI pieces, utilities.
using System.Linq;
using GAF.Core;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Unity component tests built on the GameTest helpers (Make, Host, Counted, At, SilentClip,
/// BlankSprite). Host drives time and input: Step advances frames, Advance advances seconds, and
/// MousePosition and SetMouseButton feed the pointer.
/// </summary>
public class UiTests : GameTest
{

    /// <summary>
    /// Builds a RectTransform with the given size and anchored position, then returns the component
    /// of type T already on it or adds one. Ui&lt;RectTransform&gt; therefore returns the rect
    /// itself.
    /// </summary>
    static T Ui<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float w = 100f, float h = 100f) where T : Component
    {
        var rt = Make<RectTransform>(name, parent);
        (rt.sizeDelta, rt.anchoredPosition) = (new Vector2(w, h), new Vector2(x, y));
        return rt.GetComponent<T>() ?? rt.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Only x and delta.x vary. y is fixed at 384, so every drag in these tests is horizontal.
    /// </summary>
    static PointerEventData Pointer(float x, float dx = 0f) => new PointerEventData(EventSystem.current) { position = new Vector2(x, 384f), delta = new Vector2(dx, 0f) };

    /// <summary>
    /// Compares positions within a distance of 0.001 instead of exactly, so floating-point noise
    /// from physics and tweens doesn't fail a test. The message shows both vectors.
    /// </summary>
    static void Close(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 1e-3f, a + " != " + b);

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TouchDragFollowsThePointerInsideItsConstraintsAndLetsGo(bool useTarget)
    {
        MainCamera();
        var target = new GameObject("Target").transform;
        target.position = new Vector3(2f, 2f, 0f);
        var body = Make<Rigidbody2D>("Piece");
        var drag = body.gameObject.AddComponent<TouchDrag>();
        // With constraints on, x is held inside bottomLeft..topRight and lockY keeps y at its
        // start. A pointer at (3, 0.5) should therefore put the piece at (1, 0).
        drag.useConstraints = drag.lockY = drag.overrideRigidbody = true;
        (drag.bottomLeft, drag.topRight) = (new Vector2(-1f, -1f), new Vector2(1f, 1f));
        (drag.useTarget, drag.targetPosition) = (useTarget, target);
        // Slots 0, 1 and 2 count the grab, drag and release events. The assertions read them back
        // as how often each fired.
        var count = new int[3];
        (drag.grabEvent, drag.dragEvent, drag.releaseEvent) = (Counted(count, 0), Counted(count, 1), Counted(count, 2));
        // Gives the body a velocity before grabbing, so the next assertion can show that a grab
        // zeroes it and makes the body kinematic.
        body.velocity = new Vector2(4f, 0f);
        Host.Step();

        drag.OnPointerDown(Pointer(0f));
        Assert.True(body.isKinematic && body.velocity == Vector2.zero);
        Host.MousePosition = At(3f, 0.5f);
        Host.Step(2);
        Close(new Vector3(1f, 0f, 0f), drag.transform.position);
        Host.MousePosition = At(-0.5f, 0.5f);
        Host.Step();
        drag.SendMessage("OnMouseUp");
        Assert.False(body.isKinematic);
        // One grab, one release, and three drag events, one per stepped frame: two from Step(2)
        // and one from Step().
        Assert.Equal(new[] { 1, 3, 1 }, count);
        // The piece moved from x 0 to the last pointer x of -0.5, so the distance dragged is 0.5.
        Assert.Equal(0.5f, drag.GetDistanceDragged(), 3);
        // Without a target, the piece is sent back explicitly over 0.5 s. With a target, the
        // release alone is expected to move it to the target. Either way, 1.1 s is long enough for
        // it to arrive.
        if (!useTarget) drag.ReturnToInitialPosition(0.5f);
        Host.Advance(1.1f);
        Close(useTarget ? target.position : Vector3.zero, drag.transform.position);

        drag.OnPointerDown(Pointer(0f));
        // Turning interaction off between down and up must stop further drag events. The drag
        // count stays at the 3 from the first gesture.
        drag.SetInteractiable(false);
        drag.OnPointerUp(Pointer(0f));
        Host.Step();
        Assert.Equal(3, count[1]);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TapsOnTheWorldAreIgnoredOverUi(bool overUi)
    {
        MainCamera();
        Make<EventSystem>();
        // A panel 512 wide and 768 high at x -256. When overUi is true, the pointer sits at screen
        // pixel (100, 100), which the test treats as over this panel.
        Ui<Image>("Panel", Make<Canvas>().transform, -256f, 0f, 512f, 768f);
        Host.MousePosition = overUi ? new Vector3(100f, 100f, 0f) : At(3f, 2f);
        var count = new int[2];
        var tap = Make<TouchEvent>();
        (tap.mouseDown, tap.mouseUp) = (Counted(count, 0), Counted(count, 1));
        var fx = Make<FXOnClick>("Prop");
        fx.moveSelf = true;
        fx.particleEffect = Make<ParticleSystem>("Sparks");
        fx.particleEffect.transform.position = new Vector3(0f, 0f, -1f);
        fx.clip = fx.gameObject.AddComponent<AudioSource>();
        fx.clip.clip = SilentClip("pop");
        fx.anim = Make<GAFMovieClip>("Anim");
        Host.Step();

        tap.SendMessage("OnMouseDown");
        tap.SendMessage("OnMouseUp");
        fx.SendMessage("OnMouseDown");

        int taps = overUi ? 0 : 1;
        // Appends the particle count to the two tap counts so all three compare in one assertion.
        // Over UI, nothing fires and no particles are emitted. Otherwise, both taps fire once and
        // particleCount particles are emitted.
        Assert.Equal(new[] { taps, taps, taps * fx.particleCount }, count.Append(fx.particleEffect.particleCount));
        Assert.Equal(new[] { !overUi, !overUi }, new[] { fx.clip.isPlaying, fx.anim.isPlaying() });
        // With moveSelf, a tap on the world moves the prop to the pointer's world point (3, 2) at
        // z -1. Over UI it stays at the origin.
        Close(overUi ? Vector3.zero : new Vector3(3f, 2f, -1f), fx.transform.position);
        // The particle effect is expected to follow the prop when a tap lands, and otherwise to
        // keep its starting position (0, 0, -1).
        Close(overUi ? new Vector3(0f, 0f, -1f) : fx.transform.position, fx.particleEffect.transform.position);
        AssertNoErrors();
    }

    [Fact]
    public void PhysicsObjectDragCarriesTheBodyAndStopsIt()
    {
        MainCamera();
        var body = Make<Rigidbody2D>("Crate");
        body.gameObject.AddComponent<PhysicsObjectDrag>();
        body.velocity = new Vector2(5f, 1f);
        Host.Step();

        body.SendMessage("OnMouseDown");
        // Grabbing must stop the body: the earlier velocity of (5, 1) is gone.
        Assert.Equal(Vector2.zero, body.velocity);
        Host.MousePosition = At(2f, -1f);
        Host.Step(2);
        Close(new Vector3(2f, -1f, 0f), body.transform.position);
        // Sets a velocity just before release. The 0.2 s that follows shows that neither this
        // velocity nor the new pointer position moves the crate after mouse up.
        body.velocity = new Vector2(3f, 3f);
        body.SendMessage("OnMouseUp");
        Host.MousePosition = At(-2f, 1f);
        Host.Advance(0.2f);
        Close(new Vector3(2f, -1f, 0f), body.transform.position);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(300f, false)]
    [InlineData(700f, true)]
    public void DrawerItemLeavesTheDrawerWhenDroppedOutsideIt(float dropX, bool released)
    {
        // The drawer spans 400 px centred at x 200. A drop at 300 counts as inside, and a drop at
        // 700 counts as outside.
        var drawer = Ui<RectTransform>("Drawer", null, 200f, 384f, 400f, 768f);
        var item = Ui<DraggableUIDrawerItem>("Item", drawer, 0f, 0f, 80f, 80f);
        int fired = 0;
        item.onRelease.AddListener(() => fired++);
        var start = item.transform.position;

        item.OnBeginDrag(Pointer(200f));
        item.OnDrag(Pointer(250f, 50f));
        // The item follows the pointer delta: a 50 px drag moves it 50 units in world space from
        // where it started.
        Close(start + new Vector3(50f, 0f, 0f), item.transform.position);
        item.OnDrag(Pointer(dropX, dropX - 250f));
        item.OnEndDrag(Pointer(dropX));

        Assert.Equal(released ? 1 : 0, fired);
        // Only a drop outside the drawer fires onRelease and deactivates the item. In both cases
        // the item goes back to its start position.
        Assert.Equal(!released, item.gameObject.activeSelf);
        Close(start, item.transform.position);
        // Distance is measured from the drag start at x 200, giving 100 for the inside drop and
        // 500 for the outside drop.
        Assert.Equal(dropX - 200f, item.GetDistanceDragged(), 3);
        AssertNoErrors();
    }

    [Fact]
    public void RotateObjectAlternatesItsTurnOnEachClick()
    {
        var rotor = Make<RotateObject>();
        var angles = new float[3];
        // Each pass is one full click, down for a frame and then up for a frame.
        for (int i = 0; i < 3; i++)
        {
            Host.SetMouseButton(0, true);
            Host.Step();
            Host.SetMouseButton(0, false);
            Host.Step();
            // Rounded to 2 decimals so float drift in the Euler angles can't break the exact
            // comparison.
            angles[i] = (float)System.Math.Round(rotor.transform.localEulerAngles.z, 2);
        }
        // The z angle alternates 120, 60, 120, so successive clicks turn it in opposite
        // directions.
        Assert.Equal(new[] { 120f, 60f, 120f }, angles);
    }

    [Theory]
    [InlineData(320f, 20)]
    [InlineData(100f, 10)]
    public void DragThresholdScalesWithDpi(float dpi, int threshold)
    {
        // At 320 dpi the threshold is 20 px, and at 100 dpi it is 10 px. The two cases are not in
        // the 100:320 ratio, so the expectation covers more than a straight proportion.
        Host.SetScreen(1024, 768, dpi);
        var events = Make<EventSystem>();
        events.gameObject.AddComponent<DragThresholdUtil>();
        Host.Step();
        Assert.Equal(threshold, events.pixelDragThreshold);
    }

    /// <summary>
    /// Gives the button the stroke, fill and icon child images and the Button component that the
    /// drawer tests read through b.fill, b.icon and b.button.
    /// </summary>
    static UniversalUIButton UiButton(string name, Transform parent, UniversalUIButton.RevealMode mode = UniversalUIButton.RevealMode.SCALE)
    {
        var b = Ui<UniversalUIButton>(name, parent);
        b.mode = mode;
        (b.stroke, b.fill, b.icon) = (Ui<Image>("Stroke", b.transform), Ui<Image>("Fill", b.transform), Ui<Image>("Icon", b.transform));
        b.gameObject.AddComponent<Button>();
        return b;
    }

    [Fact]
    public void UniversalUIDrawerSwitchesDrawerAndCascadingButtonsBlendsColoursAndCountsContents()
    {
        var root = Ui<RectTransform>("UI");
        var mains = new[] { UiButton("Main0", root), UiButton("Main1", root) };
        var subs = Enumerable.Range(0, 3).Select(i => UiButton("Sub" + i, root)).ToArray();
        // A button in NONE mode starts with fill and icon hidden and not interactable, until Show
        // reveals it.
        var parts = UiButton("Parts", null, UniversalUIButton.RevealMode.NONE);
        var drawer = root.gameObject.AddComponent<UniversalUIDrawer>();
        (drawer.mainButtons, drawer.subButtons, drawer.activeMainButton) = (mains, subs, 1);
        drawer.mainItemDrawer = Ui<RectTransform>("Drawer", root, 0f, 0f, 300f, 600f);
        drawer.drawerContent = Ui<RectTransform>("Content", drawer.mainItemDrawer);
        for (int i = 0; i < 3; i++) Ui<Image>("Item" + i, drawer.drawerContent);
        (drawer.drawerFill, drawer.drawerTab) = (Ui<Image>("Band", root), Ui<Image>("Tab", root));
        Host.Advance(1f);
        Assert.Equal(drawer.drawerOpenSize, drawer.mainItemDrawer.sizeDelta.x, 3);
        Assert.Equal(new[] { false, true }, mains.Select(b => b.gameObject.activeSelf));
        Assert.All(subs, b => Assert.Equal(0f, b.transform.localScale.x));
        Assert.False(parts.fill.gameObject.activeSelf || parts.icon.gameObject.activeSelf || parts.button.interactable);
        parts.Show();
        Assert.True(parts.icon.gameObject.activeSelf && parts.fill.gameObject.activeSelf && parts.button.interactable);

        // One toggle closes the drawer and opens the sub buttons together, so IsOpen and
        // AreButtonsOpen flip in opposite directions.
        drawer.ToggleDrawer();
        Assert.True(!drawer.IsOpen && drawer.AreButtonsOpen);
        Host.Advance(0.75f);
        // At 0.75 s the first sub button is full size while the third is below 0.9. The sub
        // buttons scale in one after another, not all at once.
        Assert.Equal(1f, subs[0].transform.localScale.x, 3);
        Assert.InRange(subs[2].transform.localScale.x, 0f, 0.9f);
        // By 1.05 s in total, the drawer has shrunk to its closed size and every sub button is
        // full size and interactable.
        Host.Advance(0.3f);
        Assert.Equal(drawer.drawerClosedSize, drawer.mainItemDrawer.sizeDelta.x, 3);
        Assert.All(subs, b => Assert.True(b.transform.localScale.x > 0.999f && b.button.interactable));
        drawer.ToggleButtons();
        Assert.True(drawer.IsOpen && !drawer.AreButtonsOpen);
        Host.Advance(1f);
        Assert.Equal(drawer.drawerOpenSize, drawer.mainItemDrawer.sizeDelta.x, 3);
        Assert.All(subs, b => Assert.Equal(0f, b.transform.localScale.x));

        // A second transition starts 0.3 s into the first. The end colours must be the second
        // call's: drawerFill takes the second argument (gray) and the main buttons' fills take the
        // first (green).
        drawer.TransitionColor(Color.red, Color.blue);
        Host.Advance(0.3f);
        drawer.TransitionColor(Color.green, Color.gray);
        Host.Advance(0.7f);
        Assert.Equal(Color.gray, drawer.drawerFill.color);
        Assert.All(mains, b => Assert.Equal(Color.green, b.fill.color));
        drawer.drawerContent.GetChild(1).gameObject.SetActive(false);
        // Three items minus the one deactivated gives 2. Inactive children are not counted.
        Assert.Equal(2, drawer.ObjectsActiveInDrawer());
        drawer.EmptyDrawer();
        // childCount is read after a step, so the emptied content is checked on the next frame.
        Host.Step();
        Assert.Equal(0, drawer.drawerContent.childCount);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BigPressyButtonPressesReleasesTintsAndHides(bool stayPressed)
    {
        var (up, down) = (BlankSprite(), BlankSprite());
        var button = Ui<BigPressyButton>("Big", null, 100f, 50f);
        var image = button.gameObject.AddComponent<Image>();
        image.sprite = up;
        var source = button.gameObject.AddComponent<AudioSource>();
        source.clip = SilentClip("press");
        (button.upImage, button.downImage, button.stayPressed) = (up, down, stayPressed);
        button.buttonIcon = Ui<RectTransform>("Icon", button.transform, 0f, 10f);
        (button.iconPressedOffset, button.buttonHideOffset) = (new Vector2(0f, -5f), new Vector2(0f, -300f));
        var count = new int[2];
        (button.mouseDown, button.mouseUp) = (Counted(count, 0), Counted(count, 1));
        Host.Step();

        button.OnPointerDown(Pointer(0f));
        // A second press while already pressed must not fire mouseDown again, so count[0] stays 1.
        button.OnPointerDown(Pointer(0f));
        Assert.True(image.sprite == down && source.isPlaying);
        // The icon starts at y 10 and moves by iconPressedOffset -5 to 5.
        Assert.Equal(5f, button.buttonIcon.anchoredPosition.y, 3);
        button.OnPointerUp(Pointer(0f));
        // With stayPressed, a release fires no mouseUp and leaves the down sprite in place.
        Assert.Equal(new[] { 1, stayPressed ? 0 : 1 }, count);
        Assert.Same(stayPressed ? down : up, image.sprite);

        button.SetTint(Color.red);
        // Hiding slides the button by buttonHideOffset: y goes from 50 to 50 - 300 = -250, and x
        // stays 100.
        button.HideButton(0.5f);
        Host.Advance(0.6f);
        Assert.Equal(new Vector2(100f, -250f), button.GetComponent<RectTransform>().anchoredPosition);
        button.ResetButton();
        // Reset restores the up sprite and a white tint at once. The slide back to (100, 50)
        // finishes within the next 1.1 s.
        Assert.True(image.sprite == up && image.color == Color.white);
        Host.Advance(1.1f);
        Assert.Equal(new Vector2(100f, 50f), button.GetComponent<RectTransform>().anchoredPosition);
        AssertNoErrors();
    }

    [Fact]
    public void ToggleDrawerMovesPanelAndCameraAndFlipsItsItems()
    {
        MainCamera();
        var toggle = Ui<ToggleDrawer>("Panel", null, 30f, 99f);
        (toggle.openY, toggle.closedY, toggle.camOpenY, toggle.camClosedY, toggle.moveCamera) = (0f, -200f, 1f, -3f, true);
        var (shown, hidden) = (new GameObject("Shown"), new GameObject("Hidden"));
        hidden.SetActive(false);
        toggle.toggleItems = new[] { shown, hidden };
        Host.Step();
        // After the first frame the camera sits at camOpenY 1 and keeps z -10, so the panel starts
        // open.
        Assert.Equal(new Vector3(0f, 1f, -10f), Camera.main.transform.position);

        // Toggle is checked with no time advanced: the panel goes to closedY -200 with its x of 30
        // kept, and the camera goes to camClosedY -3 straight away.
        toggle.Toggle();
        Assert.False(toggle.isOpen);
        Assert.Equal(new Vector2(30f, -200f), toggle.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector3(0f, -3f, -10f), Camera.main.transform.position);
        // Each toggle item's active state is inverted: the shown item hides and the hidden item
        // shows.
        Assert.Equal(new[] { false, true }, new[] { shown.activeSelf, hidden.activeSelf });
        AssertNoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EndMessageShowsIconAndClipByIndexInItsColour(bool success)
    {
        var end = Make<EndMessage>();
        end.resultIcons = new[] { BlankSprite(), BlankSprite() };
        end.resultClips = new[] { SilentClip("short"), SilentClip("far") };
        (end.resultIconDisplay, end.colorCode) = (Ui<Image>("Icon"), Ui<Image>("Band"));
        (end.successColor, end.failColor) = (Color.green, Color.red);
        Host.Step();

        // Index 1 selects the second icon and the second clip. The state chooses only the colour
        // of the band.
        if (success) end.SetSuccessState(1); else end.SetFailState(1);
        var source = end.GetComponent<AudioSource>();
        Assert.Same(end.resultIcons[1], end.resultIconDisplay.sprite);
        Assert.Equal(success ? end.successColor : end.failColor, end.colorCode.color);
        Assert.True(source.clip == end.resultClips[1] && source.isPlaying);
        AssertNoErrors();
    }

    [Fact]
    public void ModalImageFadesInAScaledImageAndOut()
    {
        var modal = Ui<ModalImage>("Modal", null, 0f, 0f, 1000f, 800f);
        var background = modal.gameObject.AddComponent<Image>();
        modal.imageElement = Ui<RawImage>("Image", modal.transform);
        modal.backgroundColor = new Color(0f, 0f, 0f, 0.8f);
        Host.Step();
        // Before anything is shown, the background is clear and doesn't catch raycasts.
        Assert.True(background.color == Color.clear && !background.raycastTarget);

        modal.SetImage(new Texture2D(500, 250));
        // A 500 x 250 texture in a 1000 x 800 modal gives a width ratio of 1000/500 = 2 and a
        // height ratio of 800/250 = 3.2. The expected scale is the width ratio, 2, times
        // imageInset.
        Assert.Equal(1000f / 500f * modal.imageInset, modal.imageElement.transform.localScale.x, 4);
        modal.ShowModal();
        Host.Advance(modal.fadeTime + 0.05f);
        // Fully shown, the background has its set colour and blocks raycasts, and the image is
        // opaque white.
        Assert.True(background.color == modal.backgroundColor && modal.imageElement.color == Color.white && background.raycastTarget);
        modal.HideModal();
        Host.Advance(modal.fadeTime + 0.05f);
        Assert.True(background.color == Color.clear && modal.imageElement.color == Color.clear);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(4, 5, 2, 1)]
    [InlineData(1, 5, -2, 4)]
    [InlineData(2, 5, 1, 3)]
    public void CycleThroughWrapsBothWays(int input, int max, int amount, int expected)
    {
        Assert.Equal(expected, Utilities.CycleThrough(input, max, amount));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TriangulatorCutsSimplePolygonsOfEitherWinding(bool clockwise)
    {
        // The square's vertices run counter-clockwise. Its exact index list is checked only in the
        // counter-clockwise case.
        var square = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        if (!clockwise) Assert.Equal(new[] { 3, 2, 1, 1, 0, 3 }, new Triangulator(square).Triangulate());
        // An L shape with one reflex corner at (1, 1). Reversing it makes the input clockwise.
        var l = new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(0, 2) };
        if (clockwise) l = l.Reverse().ToArray();
        var tris = new Triangulator(l).Triangulate();
        // Any simple polygon with n vertices splits into n - 2 triangles, so 6 vertices give 4
        // triangles and 12 indices.
        Assert.Equal(3 * (l.Length - 2), tris.Length);
        float area = 0f;
        for (int i = 0; i < tris.Length; i += 3)
        {
            Vector2 a = l[tris[i]], b = l[tris[i + 1]], c = l[tris[i + 2]];
            float cross = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
            // Every triangle must come out with a negative cross product, the same orientation
            // whichever way the input winds.
            Assert.True(cross < 0f);
            // Each cross is negative, so subtracting half of it adds the triangle's positive area.
            area -= cross / 2f;
        }
        // The L is a 2 x 2 square less a 1 x 1 corner, an area of 3, so the triangles cover it
        // with no gaps or overlaps.
        Assert.Equal(3f, area, 4);
    }

    [Theory]
    [InlineData("iPhone7,2", "iPhone 6")]
    [InlineData("iPad9,9", "iPad")]
    [InlineData("iPod9,1", "iPod Touch")]
    [InlineData("iPhone99,1", "iPhone")]
    [InlineData("Pixel 7", "Unknown")]
    public void DeviceNameMapsExactCodesThenFamilies(string model, string name)
    {
        Host.DeviceModel = model;
        Assert.Equal(name, DeviceName.GetDeviceName());
    }
}
