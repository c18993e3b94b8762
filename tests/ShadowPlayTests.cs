// Shadow Play: learning, explore, up close, and the shadow helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GAF.Core;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Suns are dragged by sending mouse messages to their objects, and each effect is checked through
/// material properties, sprite colours and parent transforms.
/// </summary>
public class ShadowPlayTests : GameTest
{
    /// <summary>
    /// Dark is 0.8 alpha and Light is 0.2 alpha. Sunset is the low-sun tint. The three sky colours
    /// match left, peak and right.
    /// </summary>
    static readonly Color Dark = new Color(0, 0, 0, 0.8f), Light = new Color(0, 0, 0, 0.2f), Sunset = new Color(1, 0.5f, 0, 1);
    static readonly Color[] Skies = { Color.red, Color.green, Color.blue };

    /// <summary>
    /// The camera is orthographic, tagged MainCamera, and sits at z -10 looking at the z 0 plane.
    /// </summary>
    static Camera Cam()
    {
        var cam = Make<Camera>("Main Camera");
        (cam.gameObject.tag, cam.orthographic) = ("MainCamera", true);
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static Transform At(string name, float x, float y, Transform parent = null)
    {
        var t = new GameObject(name).transform;
        if (parent != null) t.SetParent(parent, false);
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    static GameObject Go(string name, Transform parent = null) => At(name, 0, 0, parent).gameObject;

    /// <summary>
    /// Tests read the _Color and _HorizontalSkew properties of this material.
    /// </summary>
    static Material Mat() => new Material(Shader.Find("Shadow"));

    static bool On(params GameObject[] all) => all.All(o => o.activeSelf);

    // Components whose Awake reads inspector fields are built on an inactive object, as a scene loads them.
    static T Loaded<T>(string name, Action<T> fields) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        fields(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Each clip lasts 0.5 s, so lines end quickly within the timer tests.
    /// </summary>
    static VOManager Vo(params string[] names) => Loaded<VOManager>("VO", v => v.clipList = names.Select(n =>
        new VOManager.LocalizedClipSet { name = n, english = SilentClip(n, 0.5f), spanish = SilentClip(n, 0.5f) }).ToArray());

    static PlayRandomSound Pop() => Loaded<PlayRandomSound>("Pop", p => p.clipList = new[] { SilentClip("pop", 0.2f) });

    /// <summary>
    /// Only the first item starts active. After a selection, the explore test expects all of them
    /// active.
    /// </summary>
    static UniversalUIDrawer Drawer(int items = 0)
    {
        var d = Make<UniversalUIDrawer>("Drawer");
        d.mainButtons = d.subButtons = new UniversalUIButton[0];
        d.mainItemDrawer = Make<RectTransform>("Items", d.transform);
        d.drawerContent = Make<RectTransform>("Content", d.mainItemDrawer);
        for (int i = 0; i < items; i++) Go("Item" + i, d.drawerContent).SetActive(i == 0);
        return d;
    }

    /// <summary>
    /// Each scene has one tree, one shadow, two UI buttons under UIObjectParent and two scene
    /// objects.
    /// </summary>
    static ShadowPlayLearning_Scene Scene(string name) => Loaded<ShadowPlayLearning_Scene>(name, s =>
    {
        s.sceneName = name;
        s.TintableObjects = new[] { Make<SpriteRenderer>(name + "Tree", s.transform) };
        s.Shadows = new[] { Make<SpriteRenderer>(name + "Shadow", s.transform) };
        s.UIObjectParent = At("UI", 0, 0, s.transform);
        Go(name + "Button0", s.UIObjectParent);
        Go(name + "Button1", s.UIObjectParent);
        s.SceneObjects = new[] { Go(name + "Object0", s.transform), Go(name + "Object1", s.transform) };
    });

    // The manager sits on the sun with its collider; the arc runs from (-5, 0) to (5, 3).
    static SP_Learning_Manager Learning()
    {
        var cam = Cam();
        var scenes = new[] { Scene("scene1"), Scene("scene2") };
        var m = Make<SP_Learning_Manager>("Sun");
        m.gameObject.AddComponent<CircleCollider2D>();
        // cam is non-public, so it is set by reflection.
        typeof(SP_Learning_Manager).GetField("cam", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(m, cam);
        (m.uiDrawer, m.sun, m.sky, m.shadowMaterial, m.learningScenes) = (Drawer(), m.gameObject, Make<SpriteRenderer>("Sky"), Mat(), scenes);
        (m.sunsetTintColor, m.lightestShadowColor, m.darkestShadowColor, m.skyColors) = (Sunset, Light, Dark, Skies);
        (m.bottomLeft, m.topRight) = (At("BottomLeft", -5, 0), At("TopRight", 5, 3));
        m.sunCallouts = new[] { Go("Callout") };
        m.vo = Vo("intro", "q_shadow", "q_sun", "to_arrow", "scene1", "scene2");
        (m.popOnEffects, m.popOffEffects) = (Pop(), Pop());
        return m;
    }

    // Viewport x 0.125 is the arc's left end, 0.5 its peak, 0.875 its right end.
    static void Drag(Component sun, float viewportX)
    {
        // Only x matters for the arc, so y is fixed at 300.
        Host.MousePosition = new Vector3(viewportX * Screen.width, 300, 0);
        sun.SendMessage("OnMouseDrag");
        Host.Step();
    }

    /// <summary>
    /// The tolerance is ±0.002 on either side.
    /// </summary>
    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.002f, expected + 0.002f);

    /// <summary>
    /// The failure message prints both colours.
    /// </summary>
    static void Same(Color expected, Color actual) => Assert.True(expected == actual, expected + " != " + actual);

    [Fact]
    public void Learning_SunDragSetsShadowsAndSkyNextSceneSwapsDrawer()
    {
        var m = Learning();
        Host.Step();
        var scene = m.learningScenes[0];
        var shadow = scene.Shadows[0].transform;
        // Mouse down hides the sun callout.
        m.SendMessage("OnMouseDown");
        Assert.False(m.sunCallouts[0].activeSelf);

        // At the peak the sun sits at x 0, and the shadow is short and flipped (scale y -0.1) and
        // drawn with a darker colour.
        Drag(m, 0.5f);
        Near(0f, m.transform.position.x);
        Near(-0.1f, shadow.localScale.y);
        Assert.True(m.shadowMaterial.GetColor("_Color").a > Light.a + 0.3f, "short shadows are dark");
        Drag(m, 0f); // past the arc's left end, which holds
        Assert.Equal((-5f, 0f), (m.transform.position.x, m.transform.position.y));
        // At the left end the shadow reaches -1.2, the skew is 4, the colour is Light, the tree
        // takes the sunset tint and the sky is Skies[0].
        Near(-1.2f, shadow.localScale.y);
        Near(4f, m.shadowMaterial.GetFloat("_HorizontalSkew"));
        Same(Light, m.shadowMaterial.GetColor("_Color"));
        Same(Sunset, scene.TintableObjects[0].color);
        Same(Skies[0], m.sky.color);
        Drag(m, 1f);
        // The right end mirrors the left: x 5, skew -4 and sky Skies[2].
        Assert.Equal((5f, 0f), (m.transform.position.x, m.transform.position.y));
        Near(-4f, m.shadowMaterial.GetFloat("_HorizontalSkew"));
        Same(Skies[2], m.sky.color);
        m.SendMessage("OnMouseUp");

        var content = m.uiDrawer.drawerContent;
        // While a scene is current, its UI objects sit in the drawer content.
        Assert.All(scene.UIObjects, o => Assert.Same(content, o.transform.parent));
        m.NextScene();
        // After 1 s the old scene is off and the new one has slid to x 0. The old UI is back under
        // its own parent. The new UI is in the drawer, and the shadow length carries over.
        Host.Advance(1f);
        var next = m.learningScenes[1];
        Assert.False(scene.gameObject.activeSelf);
        Near(0f, next.transform.position.x);
        Assert.All(scene.UIObjects, o => Assert.Same(scene.UIObjectParent, o.transform.parent));
        Assert.All(next.UIObjects, o => Assert.Same(content, o.transform.parent));
        Near(shadow.localScale.y, next.Shadows[0].transform.localScale.y);
        Assert.Equal("scene2", m.vo.currentClipName);

        // A drawer button shows its scene object and hides itself; the last one closes the drawer.
        for (int i = 0; i < 2; i++)
        {
            m.SelectSprite(next.SceneObjects[i]);
            next.UIObjects[i].SetActive(false);
            Assert.True(next.SceneObjects[i].activeSelf);
            Assert.Equal(i == 0, m.uiDrawer.IsOpen);
        }
        AssertNoErrors();
    }

    [Fact]
    public void Learning_IdleSunTweensAndPromptsComeOnTimers()
    {
        var m = Learning();
        // The first 14.5 s are silent. q_shadow comes by 15.7 s, q_sun 15 s later, and to_arrow 10
        // s after that.
        Host.Advance(14.5f);
        Assert.Null(m.vo.currentClipName);
        Host.Advance(1.2f);
        Assert.Equal("q_shadow", m.vo.currentClipName);
        Host.Advance(15f);
        Assert.Equal("q_sun", m.vo.currentClipName);
        Host.Advance(10f);
        Assert.Equal("to_arrow", m.vo.currentClipName);

        m.SendMessage("OnMouseDown");
        Drag(m, 0.2f);
        m.SendMessage("OnMouseUp");
        float x = m.transform.position.x;
        // The sun holds still for 9.5 s after release, but by 12.5 s it has moved more than 0.5 to
        // the right.
        Host.Advance(9.5f);
        Near(x, m.transform.position.x);
        Host.Advance(3f);
        Assert.True(m.transform.position.x > x + 0.5f, "the sun moves on by itself");
        AssertNoErrors();
    }

    static SP_Explore_Manager Explore()
    {
        Cam();
        var m = Make<SP_Explore_Manager>("Sun");
        (m.uiDrawer, m.sun, m.sky) = (Drawer(3), m.gameObject, Make<SpriteRenderer>("Sky"));
        // Each shadow gets its own material instance, so both can be checked separately.
        m.shadows = new[] { Make<SpriteRenderer>("Shadow0"), Make<SpriteRenderer>("Shadow1") }.Select(r => { r.sharedMaterial = Mat(); return r.gameObject; }).ToArray();
        m.sunCallouts = new GameObject[0];
        m.swappableItems = new[] { Go("Item0"), Go("Item1"), Go("Item2") };
        (m.lightestShadowColor, m.darkestShadowColor, m.skyColors) = (Light, Dark, Skies);
        (m.bottomLeft, m.topRight) = (At("BottomLeft", -5, 0), At("TopRight", 5, 3));
        m.vo = Vo("intro", "sun_prompt", "sunhigh_1", "sunhigh_2", "sunhigh_3");
        m.popEffects = Pop();
        return m;
    }

    [Fact]
    public void Explore_ShadowsFollowSunNoonVoChoiceSwapsAndShoots()
    {
        var m = Explore();
        Host.Step();
        m.SendMessage("OnMouseDown");
        Drag(m, 0f);
        foreach (var s in m.shadows)
        {
            var mat = s.GetComponent<Renderer>().material;
            Same(Light, mat.GetColor("_Color"));
            Near(4f, mat.GetFloat("_HorizontalSkew"));
            // At the left end every shadow reaches full length, -maxScale.y.
            Near(-m.maxScale.y, s.transform.localScale.y);
        }
        Drag(m, 0.5f);
        // At noon the sunhigh line comes between 0.8 s and 1.2 s, and the shadows are short.
        Host.Advance(0.8f);
        Assert.Null(m.vo.currentClipName);
        Host.Advance(0.4f);
        Assert.StartsWith("sunhigh_", m.vo.currentClipName);
        Assert.True(m.shadows[1].transform.localScale.y > -0.2f);

        // Selecting item 2 leaves only item 2 on, brings every drawer item back and writes one
        // screenshot.
        m.SelectGAFObject(m.swappableItems[2]);
        Host.Step();
        Assert.Equal(new[] { false, false, true }, m.swappableItems.Select(o => o.activeSelf));
        Assert.All(m.uiDrawer.drawerContent.Cast<Transform>(), t => Assert.True(t.gameObject.activeSelf));
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "screenshot_*.png"));
        AssertNoErrors();
    }

    static BigPressyButton Pressy(string name)
    {
        var b = Make<Image>(name).gameObject.AddComponent<BigPressyButton>();
        b.buttonIcon = Make<Image>("Icon", b.transform).rectTransform;
        // Buttons hide by moving 300 down.
        b.buttonHideOffset = new Vector2(0, -300);
        return b;
    }

    static ShadowChoiceGroup Group(string level, int n)
    {
        var g = ScriptableObject.CreateInstance<ShadowChoiceGroup>();
        // Front views are 8 + i wide, so every texture differs and widths vary, and the debug test
        // checks these widths. Audio names are left empty.
        g.shadows = Enumerable.Range(0, n).Select(i => new ShadowChoice { choiceFrontView = BlankSprite(8 + i, 8), choiceSideView = BlankSprite(), choiceAudio = "" }).ToList();
        // The level tag is written into the sprite name, so icons can be traced to their group.
        g.shadows.ForEach(s => s.choiceFrontView.name = level);
        return g;
    }

    static SP_UpClose_Manager UpClose(bool debug = false)
    {
        Cam();
        var buttons = Enumerable.Range(0, 4).Select(i => Pressy("Choice" + i)).ToArray();
        var m = Make<SP_UpClose_Manager>("UpClose");
        var clips = new[] { "Del", "Mouse", "DelBlink", "MouseBlink" }.Select(n => Make<GAFMovieClip>(n)).ToArray();
        (m.del, m.mouse, m.delBlink, m.mouseBlink) = (clips[0], clips[1], clips[2], clips[3]);
        m.curtain = At("Curtain", 0, 4.3f).gameObject;
        (m.lightsOutOverlay, m.spotlight) = (new[] { Go("Overlay") }, Go("Spot"));
        m.lightsOutOverlay[0].SetActive(false);
        (m.choiceButtons, m.nextButton) = (buttons.Take(3).ToArray(), buttons[3]);
        (m.casterSideView, m.casterFrontView, m.casterGameObject) = (Make<SpriteRenderer>("Side"), Mat(), Go("Caster"));
        (m.dragHandle, m.dragArrowCallout) = (Make<TouchDrag>("Handle"), Go("Arrow"));
        (m.level1Objects, m.level2Objects, m.level3Objects) = (Group("L1", 4), Group("L2", 4), Group("L3", 4));
        m.vo = Vo("intro", "wa_sfx", "ca_sfx", "look_prompt", "move_closer", "move_farther", "to_arrow");
        // Level 2 objects join from round 3, and level 3 objects join from round 5.
        m.levelUpRounds = new[] { 3, 5 };
        (m.curtainFx, m.debug, m.debugUI) = (Make<AudioSource>("CurtainFx"), debug, Go("DebugUI"));
        m.curtainFx.clip = SilentClip("curtain");
        return m;
    }

    static Color Tint(Component b) => b.GetComponent<Image>().color;

    static void Press(BigPressyButton b)
    {
        b.OnPointerDown(new PointerEventData(null));
        b.OnPointerUp(new PointerEventData(null));
    }

    static Sprite[] Icons(SP_UpClose_Manager m) => m.choiceButtons.Select(b => b.buttonIcon.GetComponent<Image>().sprite).ToArray();

    /// <summary>
    /// The answer is the choice whose texture matches the caster's front view, or -1 if none
    /// matches.
    /// </summary>
    static int Correct(SP_UpClose_Manager m) => Array.FindIndex(Icons(m), s => s.texture == m.casterFrontView.mainTexture);

    [Fact]
    public void UpClose_WrongRedRightRaisesCurtainNextDealsNew()
    {
        var m = UpClose();
        Host.Step();
        Assert.All(Icons(m), s => Assert.Equal("L1", s.name));
        Assert.Equal(3, Icons(m).Distinct().Count());
        int right = Correct(m), wrong = (right + 1) % 3;
        // g copies i because every closure in a for loop shares the same loop variable.
        for (int i = 0; i < 3; i++) { int g = i; m.choiceButtons[i].mouseDown.AddListener(() => m.SubmitGuess(g)); }
        // A wrong pick tints red and plays wa_sfx. The right pick tints green, plays ca_sfx and
        // locks the drag handle.
        Press(m.choiceButtons[wrong]);
        Same(Color.red, Tint(m.choiceButtons[wrong]));
        Assert.Equal("wa_sfx", m.vo.currentClipName);
        Press(m.choiceButtons[right]);
        Same(Color.green, Tint(m.choiceButtons[right]));
        Assert.Equal("ca_sfx", m.vo.currentClipName);
        Assert.False(m.dragHandle.enabled);
        // 2.5 s later the curtain is up at y 11. The handle and arrow are on, and the next button
        // sits at its shown position.
        Host.Advance(2.5f);
        Near(11f, m.curtain.transform.position.y);
        Assert.True(m.dragHandle.enabled && m.dragArrowCallout.activeSelf);
        Assert.Equal(Vector2.zero, m.nextButton.GetComponent<RectTransform>().anchoredPosition);

        var last = Icons(m)[right];
        m.StartNextItemSet();
        // The next set lowers the curtain back to 4.3, locks the handle, clears the tints and
        // deals a new answer.
        Host.Advance(2.5f);
        Near(4.3f, m.curtain.transform.position.y);
        Assert.False(m.dragHandle.enabled);
        Assert.NotEqual(last, Icons(m)[Correct(m)]);
        Assert.All(m.choiceButtons, b => Same(Color.white, Tint(b)));
        AssertNoErrors();
    }

    [Fact]
    public void UpClose_LevelsJoinOnTimeLastAnswerNeverReturns()
    {
        var m = UpClose();
        Host.Step();
        var seen = new List<string>();
        for (int round = 1; round <= 12; round++)
        {
            var icons = Icons(m);
            // Contains is a substring check, so "L1L2" accepts both L1 and L2. Round 5 and later
            // also accept L3.
            string allowed = round < 3 ? "L1" : round < 5 ? "L1L2" : "L1L2L3";
            Assert.All(icons, s => Assert.Contains(s.name, allowed));
            if (round >= 5) seen.AddRange(icons.Select(s => s.name));
            var last = icons[Correct(m)];
            m.SubmitGuess(Correct(m));
            Host.Advance(2.5f);
            m.StartNextItemSet();
            Host.Advance(2.5f);
            Assert.DoesNotContain(last, Icons(m));
        }
        // Across rounds 5 to 12, at least one L3 object appears.
        Assert.Contains("L3", seen);
        AssertNoErrors();
    }

    [Fact]
    public void UpClose_LightsOutSwapsCharactersAndBack()
    {
        var m = UpClose();
        Host.Step();
        // Two toggles in one frame, followed by 0.6 s, leave the blinking clips and overlay
        // showing. A third toggle brings back the playing characters within 0.3 s.
        m.ToggleLightsOut();
        m.ToggleLightsOut();
        Host.Advance(0.6f);
        Assert.False(m.del.gameObject.activeSelf || m.mouse.gameObject.activeSelf);
        Assert.True(On(m.delBlink.gameObject, m.mouseBlink.gameObject, m.lightsOutOverlay[0]));
        m.ToggleLightsOut();
        Host.Advance(0.3f);
        Assert.True(On(m.del.gameObject, m.mouse.gameObject) && m.del.isPlaying());
        Assert.False(m.delBlink.gameObject.activeSelf || m.lightsOutOverlay[0].activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void UpClose_DebugCyclesEveryObjectBothWays()
    {
        var m = UpClose(debug: true);
        Host.Step();
        Assert.True(m.debugUI.activeSelf);
        // Debug mode shows its UI and hides both the curtain and the choices.
        Assert.False(m.curtain.activeSelf || m.choiceButtons[0].gameObject.activeSelf);
        Texture first = m.casterFrontView.mainTexture, last = null;
        var shown = new HashSet<Texture> { first };
        for (int i = 1; i < 12; i++)
        {
            m.OnDebugCycle(1);
            shown.Add(last = m.casterFrontView.mainTexture);
            // The caster's x scale is texture width / 100; a width of 9 gives 0.09.
            Near(m.casterFrontView.mainTexture.width / 100f, m.casterGameObject.transform.localScale.x);
        }
        // The three groups of four make twelve objects, each shown once. Cycling wraps forward to
        // the first and back to the last.
        Assert.Equal(12, shown.Count);
        m.OnDebugCycle(1);
        Assert.Same(first, m.casterFrontView.mainTexture);
        m.OnDebugCycle(-1);
        Assert.Same(last, m.casterFrontView.mainTexture);
        AssertNoErrors();
    }

    [Fact]
    public void Helpers_MeshPlaneRenderTargetsAndTints()
    {
        var mesh = Make<RTShadowMesh>();
        var sprite = Make<RTShadowSprite>();
        sprite.rend = Make<SpriteRenderer>("ShadowSprite");
        var render = Make<Camera>("ShadowCam").gameObject.AddComponent<RenderShadows>();
        render.renderMaterial = Mat();
        Host.Step(2);

        var plane = mesh.GetComponent<MeshFilter>().mesh;
        // The mesh is one 2 by 2 quad made of two triangles, so six indices.
        Assert.Equal(6, plane.triangles.Length);
        Assert.Equal(new Vector3(2, 2, 0), plane.bounds.size);
        var rt = sprite.GetComponent<Camera>().targetTexture;
        // Both render targets match the screen size. The shadow camera's target also becomes the
        // material's main texture.
        Assert.Equal((Screen.width, Screen.height), (rt.width, rt.height));
        Assert.Equal(rt.width, sprite.rend.sprite.texture.width);
        var shadowTexture = render.GetComponent<Camera>().targetTexture;
        Assert.Same(shadowTexture, render.renderMaterial.mainTexture);
        Assert.Equal(Screen.height, shadowTexture.height);

        var gaf = Make<GAFShadowObject>();
        gaf.mainMaterial = new[] { Mat(), Mat() };
        gaf.shadowMaterial = new[] { Mat() };
        gaf.TintMainMaterial(Sunset);
        gaf.TintShadowMaterial(0.4f);
        // Main materials take the tint through _CustomColorMultiplier, and shadow strength goes to
        // _str.
        Assert.All(gaf.mainMaterial, x => Same(Sunset, x.GetColor("_CustomColorMultiplier")));
        Assert.Equal(0.4f, gaf.shadowMaterial[0].GetFloat("_str"));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(5f, 0.5f)]
    [InlineData(30f, 1f)]
    public void Helpers_PerspectiveAdjusterClampsToLimits(float targetX, float along)
    {
        var target = At("Target", targetX, 0);
        var p = Make<PerspectiveAdjuster>();
        (p.targetTransform, p.targetMinX, p.targetMaxX, p.minRot, p.maxRot, p.minZ, p.maxZ) = (target, 0f, 10f, 10f, 50f, -2f, 2f);
        Host.Step();
        // Target x 5 is halfway between 0 and 10, giving rotation 30 and z 0. x 30 clamps to the
        // maximum, giving rotation 50 and z 2.
        Near(10f + 40f * along, p.transform.localEulerAngles.y);
        Near(-2f + 4f * along, p.transform.localPosition.z);
        AssertNoErrors();
    }
}
