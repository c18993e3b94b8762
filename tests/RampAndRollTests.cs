// Ramp and Roll: learning, explore, golf, log book, rolling drag.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GAF.Asset;
using GAF.Core;
using GAFInternal.Data;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Terrain = Ferr.Ferr2DT_PathTerrain;

/// <summary>
/// Each test builds a manager by hand and drives it through its public methods and UI handlers. It
/// then steps the host clock and checks VO clip names, active flags, log entries and screenshot
/// files.
/// </summary>
public class RampAndRollTests : GameTest
{
    /// <summary>
    /// Position and delta are both (x, 0). Presses use x 0, and Release in the explore tests drags
    /// with x 400.
    /// </summary>
    static PointerEventData Pointer(float x = 0) => new PointerEventData(null) { position = new Vector2(x, 0), delta = new Vector2(x, 0) };
    /// <summary>
    /// Down and up are sent in the same frame, so the button's mouseUp listeners fire with no time
    /// passing.
    /// </summary>
    static void Press(BigPressyButton b) { b.OnPointerDown(Pointer()); b.OnPointerUp(Pointer()); }
    /// <summary>
    /// The click goes through the Button on the choice image, because that Button carries the
    /// onClick listener added in BuildLearning.
    /// </summary>
    static void Click(Image choice) => choice.GetComponent<Button>().OnPointerClick(Pointer());
    /// <summary>
    /// Components added to this object get their fields set before the object is switched on.
    /// </summary>
    static GameObject Inactive(string name) { var go = new GameObject(name); go.SetActive(false); return go; }
    static Sprite Icon(BigPressyButton b) => b.buttonIcon.GetComponent<Image>().sprite;
    static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

    /// <summary>
    /// Every name maps to a silent clip in both languages, so tests can tell which line is playing
    /// only by currentClipName.
    /// </summary>
    static VOManager Vo(params string[] names)
    {
        // The object starts inactive so clipList is filled before the component is enabled.
        var vo = Inactive("VO").AddComponent<VOManager>();
        vo.clipList = names.Select(n => new VOManager.LocalizedClipSet { name = n, english = SilentClip(n), spanish = SilentClip(n) }).ToArray();
        vo.gameObject.SetActive(true);
        return vo;
    }

    /// <summary>
    /// The icon child gets a LayoutElement, and onUp is hooked to mouseUp so that Press runs the
    /// action.
    /// </summary>
    static BigPressyButton Pressy(string name, UnityAction onUp)
    {
        var b = Make<Image>(name).gameObject.AddComponent<BigPressyButton>();
        b.buttonIcon = Make<Image>("Icon", b.transform).rectTransform;
        b.buttonIcon.gameObject.AddComponent<LayoutElement>();
        b.mouseUp.AddListener(onUp);
        return b;
    }

    /// <summary>
    /// A single silent clip gives the effect something to pick from.
    /// </summary>
    static PlayRandomSound Pop() { var p = Make<PlayRandomSound>(); p.clipList = new[] { SilentClip("pop") }; return p; }

    /// <summary>
    /// The main and sub button arrays are empty rather than null.
    /// </summary>
    static UniversalUIDrawer Drawer()
    {
        var d = Make<UniversalUIDrawer>();
        d.mainItemDrawer = Make<RectTransform>();
        d.drawerContent = Make<RectTransform>("Content");
        d.mainButtons = d.subButtons = new UniversalUIButton[0];
        return d;
    }

    /// <summary>
    /// Each (min, max) pair becomes one roll object. Slides is true for odd indices, so Object3
    /// slides, and the explore test expects a slide question for it.
    /// </summary>
    static RollObjectList Objects(params (int min, int max)[] targets)
    {
        var list = Asset<RollObjectList>();
        list.rollObjects = targets.Select((t, i) =>
        {
            // The prefab stays inactive, so only spawned copies show up to FindObjectOfType.
            var prefab = Inactive("Object" + i);
            prefab.AddComponent<Rigidbody2D>().gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            return new RollObject { physicsObject = prefab, icon = BlankSprite(), minTarget = t.min, maxTarget = t.max, slides = i % 2 == 1 };
        }).ToArray();
        return list;
    }

    // Zones hang below the line: short -4..-1, finish -1..1, far 1..6 around its x.
    static FinishLine Line(params float[] positions)
    {
        var line = Make<FinishLine>();
        // At y 1 each zone's centre sits at world y 0, the height where Launch leaves the body.
        line.transform.position = new Vector3(0, 1, 0);
        line.finishLinePositions = positions;
        BoxCollider2D Zone(float x, float w) { var z = Make<BoxCollider2D>("Zone", line.transform); z.isTrigger = true; z.offset = new Vector2(x, -1); z.size = new Vector2(w, 2); return z; }
        // Index order is short, finish, far, and FinishLine_FinishBeatsShortBeatsFar toggles them
        // one by one.
        line.shortZone = Zone(-2.5f, 3); line.finishZone = Zone(0, 2); line.farZome = Zone(3.5f, 5);
        return line;
    }

    static RR_Learning_Manager BuildLearning()
    {
        // The lambdas below capture m and only read it when pressed or clicked, which happens
        // after m is assigned further down.
        RR_Learning_Manager m = null;
        var ramp = Make<RampControls>();
        ramp.rampAnimator = ramp.gameObject.AddComponent<Animator>();
        // The first two buttons become rampControls (up, down) and the third is the launch button.
        var buttons = new[] { Pressy("Up", ramp.Up), Pressy("Down", ramp.Down), Pressy("Launch", () => m.StartNewObject()) };
        var choices = Enumerable.Range(0, 3).Select(i =>
        {
            var img = Make<Image>("Choice");
            img.gameObject.AddComponent<LayoutElement>();
            // Each lambda captures its own i from Range, so choice k selects object index k among
            // those offered.
            img.gameObject.AddComponent<Button>().onClick.AddListener(() => m.SelectNewObject(i));
            return img;
        }).ToArray();
        var end = Inactive("EndMessage").AddComponent<EndMessage>();
        end.resultContainer = new GameObject("Results");
        end.resultIcons = new[] { BlankSprite(), BlankSprite(), BlankSprite() };
        // The result order is finish, short, far. That is why a short miss expects result 1 and a
        // far miss expects result 2.
        end.resultClips = new[] { SilentClip("finish"), SilentClip("short"), SilentClip("far") };
        end.resultIconDisplay = Make<Image>(); end.colorCode = Make<Image>();
        end.gameObject.SetActive(true);
        m = ramp.manager = Inactive("Manager").AddComponent<RR_Learning_Manager>();
        m.confetti = Make<ParticleSystem>();
        m.confetti.gameObject.AddComponent<AudioSource>().clip = SilentClip("confetti");
        m.drawer = Drawer(); m.choiceButtons = choices; m.rampControls = buttons[..2]; m.launchButton = buttons[2];
        // The finish positions give positionIndex 0 to 2. Offered objects must cover positionIndex
        // + 1; for index 1 (target 2), those are (1,2), (2,3), (1,3) and (2,2).
        m.physicsObjects = Objects((1, 1), (1, 2), (2, 3), (3, 3), (1, 3), (2, 2)); m.finishLine = Line(10, 14, 18);
        m.endMessage = end; m.spawnPoint = new GameObject("Spawn"); m.popOnEffects = Pop();
        m.vo = Vo("intro", "tap_instrux", "ca_vo", "wa_sfx", "wa_close", "wa_far", "wa_question");
        m.gameObject.SetActive(true);
        // Two steps give the manager's start-up frames time to run before a test acts.
        Host.Step(2);
        return m;
    }

    /// <summary>
    /// Listen records each change of currentClipName, skipping null and back-to-back repeats.
    /// </summary>
    static List<string> Listen(VOManager vo, float seconds)
    {
        var heard = new List<string>();
        // The end time is shaved by 1e-4 so that a clock landing a hair under the target after
        // many steps stops there instead of stepping once more.
        for (float end = Time.time + seconds - 1e-4f; Time.time < end;)
        {
            Host.Step();
            if (vo.currentClipName is string c && heard.LastOrDefault() != c) heard.Add(c);
        }
        return heard;
    }

    // Launches the selected object; it rolls as down a slope and comes to rest dx from the finish line.
    static void Launch(RR_Learning_Manager m, float dx)
    {
        // One step after the press, the spawned body is the only active Rigidbody2D, because the
        // prefabs are inactive.
        Press(m.launchButton);
        Host.Step();
        var body = Object.FindObjectOfType<Rigidbody2D>();
        float x = m.finishLine.transform.position.x + dx;
        // The body is pushed right at 12 units/s until it passes the target x. It is then snapped
        // to rest exactly at (x, 0), and the loop waits until it turns kinematic, which the tests
        // treat as the end of the round.
        for (body.velocity = new Vector2(12, 0); body.position.x < x;) Host.Step();
        (body.velocity, body.position) = (Vector2.zero, new Vector2(x, 0));
        while (!body.isKinematic) Host.Step();
    }

    [Fact]
    public void Learning_RoundToTheFinish()
    {
        var m = BuildLearning();
        var line = m.finishLine;
        // The manager has already moved off index 0, because a new finish point never repeats the
        // last one.
        Assert.NotEqual(0, line.positionIndex);
        // Each choice icon is mapped back to its roll object. Single fails if an icon matches no
        // object or several.
        var offered = m.choiceButtons.Select(c => m.physicsObjects.rollObjects.Single(o => o.icon == c.sprite)).ToArray();
        Assert.Equal(3, offered.Distinct().Count());
        Assert.All(offered, o => Assert.InRange(line.positionIndex + 1, o.minTarget, o.maxTarget));
        // Launching with nothing selected must not spawn a body.
        Press(m.launchButton);
        Host.Step();
        Assert.Null(Object.FindObjectOfType<Rigidbody2D>());
        Click(m.choiceButtons[1]);
        Assert.Same(offered[1].icon, Icon(m.launchButton));
        // Six ups log a book height of 7, five downs log 1, and an untouched ramp shows 4 in the
        // log book. So 4 is the starting height, and 1 and 7 are the ends of the range.
        for (int i = 0; i < 6; i++) Press(m.rampControls[0]);

        Launch(m, 0);
        Assert.True(m.endMessage.resultContainer.activeSelf);
        Assert.Same(m.endMessage.resultIcons[0], m.endMessage.resultIconDisplay.sprite);
        // A finish-zone result sets the confetti rate to 100 and plays ca_vo.
        Assert.Equal((100f, "ca_vo"), (m.confetti.emission.rateOverTime.constant, m.vo.currentClipName));
        Press(m.launchButton);
        // Pressing launch during the result still leaves exactly one body.
        var body = Assert.Single(Object.FindObjectsOfType<Rigidbody2D>());
        Press(m.rampControls[1]);
        Host.Step();
        // After a ramp press and a step, the body sits at the origin, where spawnPoint was
        // created.
        Assert.Equal(Vector2.zero, body.position);
        // The finish point is captured now, before the round wraps up and moves it.
        int index = line.positionIndex;
        Vector2 target = line.transform.position;
        // After 2.6 s the round has ended: a *_correct.png screenshot exists, one entry is logged,
        // the result and body are hidden, and a new finish point is chosen.
        Host.Advance(2.6f);
        var shot = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*_correct.png"));
        var entry = Assert.Single(GameManager.instance.rrLogData.entries);
        Assert.Equal(System.Array.IndexOf(m.physicsObjects.rollObjects, offered[1]), entry.objectIndex);
        // The entry keeps the old target, the height of 7 from the six ups, and the bare file name
        // of the screenshot.
        Assert.Equal((target, 7, Path.GetFileName(shot)), (entry.targetPosition, entry.bookHeight, entry.screenshot));
        Assert.False(m.endMessage.resultContainer.activeSelf || body.gameObject.activeSelf);
        Assert.NotEqual(index, line.positionIndex);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(-2.5f, 1, "wa_close")]
    [InlineData(3.5f, 2, "wa_far")]
    public void Learning_MissesGiveTheirResultAndAskAfterThree(float dx, int result, string clip)
    {
        var m = BuildLearning();
        int index = m.finishLine.positionIndex;
        Click(m.choiceButtons[0]);
        // Five downs from height 4 bottom out at 1, which every logged entry shows.
        for (int i = 0; i < 5; i++) Press(m.rampControls[1]);
        for (int round = 1; round <= 3; round++)
        {
            Launch(m, dx);
            Assert.Same(m.endMessage.resultIcons[result], m.endMessage.resultIconDisplay.sprite);
            Assert.Equal("wa_sfx", m.vo.currentClipName);
            // 1.1 s after the wa_sfx sting, the first two misses play the zone's hint. The third
            // plays wa_question. A miss never moves the finish point.
            Host.Advance(1.1f);
            Assert.Equal((round < 3 ? clip : "wa_question", index), (m.vo.currentClipName, m.finishLine.positionIndex));
        }
        Assert.Equal(new[] { 1, 1, 1 }, GameManager.instance.rrLogData.entries.Select(e => e.bookHeight));
        // Each miss writes a *_wrong.png screenshot, so three misses give three files.
        Assert.Equal(3, Directory.GetFiles(Application.persistentDataPath, "*_wrong.png").Length);
        AssertNoErrors();
    }

    [Fact]
    public void LogBook_ListsEachRoundPlayed()
    {
        var m = BuildLearning();
        // Each round uses a different choice and lands on the line, and the 2.6 s wait lets each
        // round be logged.
        for (int round = 0; round < 2; round++)
        {
            Click(m.choiceButtons[round]);
            Launch(m, 0);
            Host.Advance(2.6f);
        }
        // The book is filled while inactive. The template holds one icon, one shot and two texts,
        // so each copied row has exactly these.
        var book = Inactive("LogBook").AddComponent<RampAndRollLogBook>();
        var entry = (book.logEntryTemplate = new GameObject("Entry")).transform;
        (book.objects, book.logEntryContainer) = (m.physicsObjects, Make<RectTransform>());
        (book.spriteImage, book.screenshot) = (Make<Image>("Icon", entry), Make<RawImage>("Shot", entry));
        (book.targetVal, book.heightVal) = (Make<Text>("Target", entry), Make<Text>("Height", entry));
        book.gameObject.SetActive(true);
        Host.Step();
        var entries = GameManager.instance.rrLogData.entries;
        Assert.Equal(2, book.logEntryContainer.childCount);
        for (int i = 0; i < 2; i++)
        {
            var shown = book.logEntryContainer.GetChild(i);
            // The row's screenshot texture is as wide as the screen.
            Assert.Equal(Screen.width, shown.GetComponentInChildren<RawImage>().texture.width);
            Assert.Same(m.physicsObjects.rollObjects[entries[i].objectIndex].icon, shown.GetComponentInChildren<Image>().sprite);
            // The texts read target first and height second. Height is 4 because the ramp was
            // never moved.
            Assert.Equal(new[] { entries[i].targetPosition.ToString(), "4" }, shown.GetComponentsInChildren<Text>().Select(t => t.text));
        }
        AssertNoErrors();
    }

    [Fact]
    public void RollingDrag_SlowsAfterTheDelayToZero()
    {
        // With the frame time equal to the fixed step, each Step is one physics step.
        Host.FrameTime = Time.fixedDeltaTime;
        var roll = Make<RollPhysicsObject>();
        var body = roll.gameObject.AddComponent<Rigidbody2D>();
        (roll.rollingDrag, roll.dragDelay, body.velocity) = (0.5f, 0.5f, new Vector2(2.2f, 1));
        Host.Step();
        roll.ResetDrag();
        // 0.48 s is still inside the 0.5 s delay, so x is untouched.
        Host.Advance(0.48f);
        Assert.Equal(2.2f, body.velocity.x);
        while (body.velocity.x == 2.2f) Host.Step();
        // After the first drop, x loses 0.5 each step (1.7, 1.2, 0.7, 0.2), checked to four
        // decimals.
        for (float x = 1.7f; x > 0; x -= 0.5f) { Assert.Equal(x, body.velocity.x, 4); Host.Step(); }
        Host.Step(3);
        // Three more steps stop x at 0 rather than below it, and y keeps its 1 throughout.
        Assert.Equal(new Vector2(0, 1), body.velocity);
    }

    [Theory]
    [InlineData(true, true, true, FinishLine.FinishZone.FINISH)]
    [InlineData(true, false, true, FinishLine.FinishZone.SHORT)]
    [InlineData(false, false, true, FinishLine.FinishZone.FAR)]
    [InlineData(false, false, false, FinishLine.FinishZone.NONE)]
    public void FinishLine_FinishBeatsShortBeatsFar(bool shortOn, bool finishOn, bool farOn, FinishLine.FinishZone zone)
    {
        // The line stays at the origin; positions 10 and 14 only matter to SelectNewFinishPoint.
        var line = Line(10, 14);
        line.shortZone.enabled = shortOn; line.finishZone.enabled = finishOn; line.farZome.enabled = farOn;
        var obj = Make<BoxCollider2D>();
        // A box 20 wide and centred at the origin overlaps all three zones. Only the enabled flags
        // decide the result: finish beats short, short beats far, and NONE comes back when all are
        // off.
        obj.size = new Vector2(20, 1);
        Assert.Equal(zone, line.GetZoneOfObject(obj));
    }

    [Fact]
    public void FinishLine_NewPointIsNeverTheLastAndKeepsHeight()
    {
        var line = Line(10, 14, 18);
        var seen = new HashSet<int>();
        // The loop runs while each index is new, or until fewer than three have been seen. It ends
        // at the first repeat after all three have appeared.
        for (int last = 0; seen.Add(last) || seen.Count < 3; last = line.positionIndex)
        {
            line.SelectNewFinishPoint();
            Assert.NotEqual(last, line.positionIndex);
            // Only x follows the chosen position; y stays at 1.
            Assert.Equal(new Vector3(line.finishLinePositions[line.positionIndex], 1, 0), line.transform.position);
        }
    }

    static RR_Explore_Manager BuildExplore()
    {
        var m = Inactive("Explore").AddComponent<RR_Explore_Manager>();
        // All nine objects share the same (1, 1) target. Objects alternate rolling and sliding.
        m.physicsObjects = Objects(Enumerable.Repeat((1, 1), 9).ToArray());
        m.vo = Vo("intro", "q_rollslide", "q_roll", "q_slide", "roll_explanation", "slide_explanation", "bulldoze_prompt", "pick_prompt");
        m.objectDrawer = Drawer();
        m.objectLayoutContainer = m.objectDrawer.drawerContent;
        m.drawerButtonTemplate = new GameObject("DrawerButton"); // a prefab asset: active, in no scene
        m.drawerButtonTemplate.AddComponent<DraggableUIDrawerItem>();
        Make<Image>("Icon", m.drawerButtonTemplate.transform);
        // The bulldozer template is inactive, starts at x -20 and moves right at 20/s, despawning
        // whatever it collides with.
        var dozer = m.bulldozerTemplate = Inactive("Bulldozer");
        dozer.transform.position = new Vector3(-20, 0, 0);
        dozer.AddComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        dozer.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
        dozer.AddComponent<DespawnOnCollision>();
        m.bulldozeButton = Pressy("Bulldoze", m.Bulldoze);
        m.spawnPoint = new GameObject("Spawn");
        m.popOnEffects = Pop();
        m.gameObject.SetActive(true);
        // The wait of 1.1 s lets start-up run before a test acts.
        Host.Advance(1.1f);
        return m;
    }

    static void Release(Transform button)
    {
        var item = button.GetComponent<DraggableUIDrawerItem>();
        item.OnBeginDrag(Pointer());
        // Dragging 400 px from 0 moves the item out of the drawer before release.
        item.OnDrag(Pointer(400));
        item.OnEndDrag(Pointer(400));
    }

    [Fact]
    public void Explore_ObjectsComeAndGoAndTheBulldozerClearsThem()
    {
        var m = BuildExplore();
        var buttons = m.objectDrawer.drawerContent;
        // The drawer builds one button per roll object, in list order.
        Assert.Equal(m.physicsObjects.rollObjects.Select(o => o.icon), buttons.Cast<Transform>().Select(b => b.GetComponentInChildren<Image>().sprite));
        Release(buttons.GetChild(3));
        // A released button hides itself, and its object spawns as a clone at the origin.
        Assert.False(buttons.GetChild(3).gameObject.activeSelf);
        var body = Assert.Single(Object.FindObjectsOfType<PhysicsObjectDrag>()).transform;
        Assert.Equal(("Object3(Clone)", Vector3.zero), (body.name, body.position));
        // Object3 slides, so the question is q_rollslide or q_slide, followed by slide_explanation
        // and then pick_prompt.
        var heard = Listen(m.vo, 15.1f);
        Assert.Contains(heard[0], new[] { "q_rollslide", "q_slide" });
        Assert.Equal(new[] { "slide_explanation", "pick_prompt" }, heard.Skip(1));
        // A despawn collider below the body catches it as it falls, and the object's drawer button
        // comes back.
        Make<DespawnOnCollision>().gameObject.AddComponent<BoxCollider2D>().offset = new Vector2(0, -5);
        body.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
        Host.Advance(0.5f);
        Assert.False(body.gameObject.activeSelf);
        Assert.True(buttons.GetChild(3).gameObject.activeSelf);
        // Child 3 is active again, so releasing children 0 to 7 puts eight objects out. Eight does
        // not trigger the bulldoze prompt; the ninth does, and the bulldoze button's scale also
        // changes.
        for (int i = 0; i < 8; i++) Release(buttons.GetChild(i));
        Host.Step(10);
        Assert.NotEqual("bulldoze_prompt", m.vo.currentClipName);
        Release(buttons.GetChild(8));
        Host.Step(10);
        Assert.Equal("bulldoze_prompt", m.vo.currentClipName);
        Assert.NotEqual(Vector3.one, m.bulldozeButton.transform.localScale);
        Press(m.bulldozeButton);
        // From x -20 at 20/s, the bulldozer sweeps past the origin within 2 s. This clears every
        // spawned object and returns all nine buttons.
        Host.Advance(2f);
        Assert.Empty(Object.FindObjectsOfType<CircleCollider2D>());
        Assert.Equal(9, m.objectDrawer.ObjectsActiveInDrawer());
        AssertNoErrors();
    }

    static RampSurface[] Surfaces(params string[] names) => names.Select(n =>
    {
        var r = Asset<RampSurface>();
        // Each surface gets its own material and both language icons.
        r.surfaceName = n; r.surfaceMaterial = Asset<Ferr2DT_Material>(); r.icon = BlankSprite(); r.icon_es = BlankSprite();
        return r;
    }).ToArray();

    // Two courses, each with its hole (a trigger cup below the ball's path) at x 10.
    static RR_UpClose_Manager BuildGolf()
    {
        var m = Inactive("Golf").AddComponent<RR_UpClose_Manager>();
        m.vo = Vo("intro", "tap_surface", "tap_dee", "sand", "grass", "ice", "ca_sfx", "wa_sfx", "wa_far", "wa_sand", "wa_ice");
        m.surfaceShapes = Enumerable.Range(0, 2).Select(k =>
        {
            var shape = Make<Terrain>();
            shape.gameObject.AddComponent<SurfaceEffector2D>();
            var hole = Make<GolfHole>("Hole", shape.transform);
            // The hole sits at x 10, just below the ball's path, and its cup is a small trigger.
            hole.transform.position = new Vector3(10, -1, 0);
            var cup = hole.gameObject.AddComponent<BoxCollider2D>();
            cup.isTrigger = true; cup.size = new Vector2(1, 0.5f);
            // Entering the cup reports a successful putt to the manager.
            hole.enterHole.AddListener(() => m.ChangeHoleStatus(true));
            return shape;
        }).ToArray();
        m.surfaceBackgrounds = new[] { Make<Terrain>(), Make<Terrain>() };
        // Each button captures its own i, so button k swaps to surface k: slow, medium or fast.
        m.choiceButtons = Enumerable.Range(0, 3).Select(i => Pressy("Surface", () => m.SwapSurface(i))).ToArray();
        m.choiceCallouts = new[] { new GameObject(), new GameObject(), new GameObject() };
        m.puttButton = Pressy("Putt", m.Putt);
        m.puttCallout = new GameObject();
        m.defaultSurface = Surfaces("plain")[0]; m.slowSurfaces = Surfaces("sand"); m.mediumSurfaces = Surfaces("grass"); m.fastSurfaces = Surfaces("ice");
        m.putter = Make<GAFMovieClip>();
        m.putter.asset = Asset<GAFAnimationAsset>();
        // The putter needs these three sequences: swing, happy and sad.
        foreach (var seq in new[] { "Dee_Swing_01", "Dee_Swing_happy", "Dee_Swing_Sad" }) m.putter.asset.sequences.Add(new GAFSequenceData(seq, 0, 10));
        m.ball = Make<Rigidbody2D>("Ball");
        m.ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.25f;
        m.puttForce = new Vector2(5, 0); m.spawnPoint = new GameObject(); m.popOnEffect = Pop();
        m.gameObject.SetActive(true);
        Host.Step(2);
        return m;
    }

    [Theory]
    [InlineData(1, 0f, -5f, "ca_sfx")]
    [InlineData(0, 3f, 0f, "wa_far")]
    [InlineData(1, -3f, 0f, "wa_far")]
    [InlineData(2, -3f, 0f, "wa_ice")]
    [InlineData(2, -8f, -100f, "wa_ice")]
    public void Golf_PuttEndsInTheHoleOrWithTheSurfacesAnswer(int surface, float dx, float vy, string clip)
    {
        // Spanish is set before building, so the choice buttons must show icon_es.
        PlayerPrefs.SetString("Language", "es");
        var m = BuildGolf();
        var kinds = new[] { m.slowSurfaces[0], m.mediumSurfaces[0], m.fastSurfaces[0] };
        Assert.Equal(kinds.Select(k => k.icon_es), m.choiceButtons.Select(Icon));
        // Course 1 is the one shown first and starts with the default material.
        Assert.Same(m.defaultSurface.surfaceMaterial, m.surfaceShapes[1].TerrainMaterial);
        Press(m.choiceButtons[surface]);
        Assert.Same(kinds[surface].surfaceMaterial, m.surfaceShapes[1].TerrainMaterial);
        // forceScale on the effector takes the drag value for the chosen kind.
        Assert.Equal(new[] { m.slowDrag, m.mediumDrag, m.fastDrag }[surface], m.surfaceShapes[1].GetComponent<SurfaceEffector2D>().forceScale);
        Assert.Equal(kinds[surface].surfaceName, m.vo.currentClipName);
        Press(m.puttButton);
        Assert.Equal("Dee_Swing_01", m.putter.getCurrentSequence().name);
        // After 0.5 s, the putt has set the ball's velocity to exactly puttForce.
        Host.Advance(0.5f);
        Assert.Equal(m.puttForce, m.ball.velocity);
        while (m.ball.position.x < 10 + dx) Host.Step();
        m.ball.velocity = new Vector2(0, vy);
        bool inHole = clip == "ca_sfx";
        // Within 4 s the sting plays, followed by tap_surface on success or the answer clip on a
        // miss.
        Assert.Equal(new[] { inHole ? "ca_sfx" : "wa_sfx", inHole ? "tap_surface" : clip }, Listen(m.vo, 4f));
        Assert.Equal(inHole ? "Dee_Swing_happy" : "Dee_Swing_Sad", m.putter.getCurrentSequence().name);
        // A success shows course 0, and a miss keeps course 1.
        Assert.Equal(new[] { inHole, !inHole }, m.surfaceShapes.Select(s => s.gameObject.activeSelf));
        // The ball is reset to the origin as kinematic, and every choice callout comes back on.
        Assert.Equal((Vector2.zero, true), (m.ball.position, m.ball.isKinematic));
        Assert.All(m.choiceCallouts, c => Assert.True(c.activeSelf));
        AssertNoErrors();
    }
}
