// Weather Control (jobs 26-29): seasons and precipitation, thermometers, dressing characters by temperature, colour cycling.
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
using Env = WC_UpClose_Manager.EnvironmentType;

public class WeatherTests : GameTest
{
    static readonly string[] Kinds = { "sum", "win", "ice" }, Wet = { "weather", "" };
    static readonly string[] AnimNames = Kinds.SelectMany(a => Wet.SelectMany(w => new[] { "idle_" + a + w, "click_" + a + w }
        .Concat(Kinds.SelectMany(b => Wet.Select(v => "trans_" + a + (v == "" ? "weather_" : "_") + b + w))))).ToArray();

    static GameObject Root()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        Make<EventSystem>("EventSystem", root.transform);
        return root;
    }

    static GameObject Obj(GameObject root, string name) => Make<Transform>(name, root.transform).gameObject;

    static GAFMovieClip Clip(GameObject root, string name, params string[] sequences)
    {
        var clip = Make<GAFMovieClip>(name, root.transform);
        clip.asset = ScriptableObject.CreateInstance<GAFAnimationAsset>();
        for (int i = 0; i < sequences.Length; i++) clip.asset.sequences.Add(new GAFSequenceData(sequences[i], (uint)i * 10, (uint)i * 10 + 9));
        return clip;
    }

    static VOManager Vo(GameObject root, params string[] names)
    {
        var vo = Make<VOManager>("VO", root.transform);
        vo.clipList = names.Select(n => new VOManager.LocalizedClipSet { name = n, english = SilentClip(n), spanish = SilentClip(n) }).ToArray();
        return vo;
    }

    static MusicManager Music(GameObject root, params string[] overlays)
    {
        var m = Make<MusicManager>("Music", root.transform);
        m.baseTracks = new[] { SilentClip("base", 60) };
        m.overlayTracks = overlays.Select(n => new MusicManager.OverlayAudio { name = n, source = Make<AudioSource>(n, root.transform) }).ToArray();
        return m;
    }

    // The overlay that has faded in (0.5 s after the change).
    static string Track(MusicManager m) => m.overlayTracks.Single(t => t.source.volume > 0.1f).name;

    static BigPressyButton Pressy(GameObject root, string name, UnityAction action)
    {
        var b = Make<Image>(name, root.transform).gameObject.AddComponent<BigPressyButton>();
        b.buttonIcon = Make<Image>(name + "Icon", b.transform).rectTransform;
        (b.mouseDown, b.mouseUp, b.upImage, b.downImage) = (new UnityEvent(), new UnityEvent(), BlankSprite(), BlankSprite());
        b.buttonHideOffset = new Vector2(0, -300);
        b.mouseDown.AddListener(action);
        return b;
    }

    static void Press(BigPressyButton b) => b.OnPointerDown(new PointerEventData(EventSystem.current));

    static void Click(Button b) => b.OnPointerClick(new PointerEventData(EventSystem.current));

    static WC_Learning_Manager Learning()
    {
        var root = Root();
        var m = Make<WC_Learning_Manager>("Manager", root.transform);
        m.tempSlider = Make<Slider>("Temperature", root.transform);
        (m.tempSlider.maxValue, m.tempSlider.value) = (100, 72);
        m.tempSlider.onValueChanged.AddListener(_ => m.ChangeTemperature());
        (m.sunButton, m.rainButton) = (Make<Button>("Sun", root.transform), Make<Button>("Rain", root.transform));
        m.sunButton.onClick.AddListener(() => m.SetPrecipitation(false));
        m.rainButton.onClick.AddListener(() => m.SetPrecipitation(true));
        var g = Make<SeasonObjectGroup>("Tree", root.transform);
        (g.summerObject, g.neutralObject, g.winterObject, g.iceObject) = (Obj(root, "Leaves"), Obj(root, "Bare"), Obj(root, "Snowy"), Obj(root, "Frozen"));
        var p = Make<PrecipitationObjectGroup>("Pond", root.transform);
        (p.sunnyObject, p.rainyObject) = (Obj(root, "Sunny"), Obj(root, "Rainy"));
        g.precipitationObjects = new[] { p };
        m.seasonObjects = new[] { g };
        var sky = Make<SeasonColorTransition>("Sky", root.transform);
        sky.spriteList = new[] { Make<SpriteRenderer>("SkySprite", root.transform) };
        (sky.sum, sky.sumweather, sky.win, sky.winweather, sky.ice, sky.iceweather, sky.changeDuration) = (new Color(1, 1, 0), Color.gray, Color.white, Color.blue, new Color(0, 1, 1), Color.black, 1f);
        m.seasonColors = new[] { sky };
        m.sceneAnimations = new[] { Clip(root, "Bear", AnimNames) };
        (m.snow, m.rain) = (new[] { Make<ParticleSystem>("Snow", root.transform) }, new[] { Make<ParticleSystem>("Rain", root.transform) });
        (m.precipArrow, m.tempArrow) = (Obj(root, "PrecipArrow"), Obj(root, "TempArrow"));
        m.vo = Vo(root, "intro", "rain_response", "snow_response", "temp_to", "sun_to", "cloud_to", "cloud_prompt", "animals_prompt", "characters_prompt");
        m.music = Music(root, "cold", "hot");
        m.environmentSounds = Music(root, "sun", "snow", "rain");
        root.SetActive(true);
        Host.Step();
        return m;
    }

    static GameObject Shown(SeasonObjectGroup g) => new[] { g.summerObject, g.neutralObject, g.winterObject, g.iceObject }.Single(o => o.activeSelf);

    static string Playing(WC_Learning_Manager m) => m.sceneAnimations[0].getCurrentSequence().name;

    [Fact]
    public void LearningSliderAndSunButtonChangeSeasonPrecipitationAnimationsAndSound()
    {
        var m = Learning();
        var g = m.seasonObjects[0];
        var sky = m.seasonColors[0];
        Assert.Equal("intro", m.vo.currentClipName);
        Host.Advance(2.1f);
        Assert.Same(g.summerObject, Shown(g));
        Assert.True(g.precipitationObjects[0].rainyObject.activeSelf);
        Assert.True(m.rain[0].isPlaying && !m.snow[0].isPlaying && !m.rainButton.interactable);
        Assert.Equal(("hot", "rain"), (Track(m.music), Track(m.environmentSounds)));
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "screenshot_*"));

        m.tempSlider.value = 40;
        Assert.Equal("trans_sumweather_winweather", Playing(m));
        Assert.Same(g.winterObject, Shown(g));
        Assert.False(m.tempArrow.activeSelf);
        Host.Advance(1.1f);
        Assert.Equal("idle_winweather", Playing(m));
        Assert.Equal(sky.winweather, sky.spriteList[0].color);
        Assert.Equal(("cold", "snow"), (Track(m.music), Track(m.environmentSounds)));
        Assert.True(m.snow[0].isPlaying && !m.rain[0].isPlaying);

        Click(m.sunButton);
        Assert.Equal("trans_winweather_win", Playing(m));
        Assert.True(g.precipitationObjects[0].sunnyObject.activeSelf);
        Assert.False(m.snow[0].isPlaying || m.rain[0].isPlaying || m.sunButton.interactable || !m.rainButton.interactable);
        Host.Advance(0.5f);
        Assert.Equal("idle_win", Playing(m));
        m.PlayOnClick(m.sceneAnimations[0]);
        Assert.Equal("click_win", Playing(m));
        Host.Advance(0.5f);
        Assert.Equal("idle_win", Playing(m));
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "screenshot_*"));
        Host.Advance(1.1f);
        Assert.Equal(2, Directory.GetFiles(Application.persistentDataPath, "screenshot_*").Length);
        Assert.Equal(sky.win, sky.spriteList[0].color);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(72, 50, "trans_sumweather_winweather", "cold")]
    [InlineData(50, 51, "trans_winweather_sumweather", "hot")]
    [InlineData(26, 25, "trans_winweather_iceweather", "cold")]
    [InlineData(25, 26, "trans_iceweather_winweather", "cold")]
    [InlineData(72, 25, "idle_iceweather", "cold")]
    [InlineData(10, 100, "idle_sumweather", "hot")]
    public void SliderThresholdsPickSeasonTransitionAndMusic(int from, int to, string anim, string music)
    {
        var m = Learning();
        m.tempSlider.value = from;
        m.tempSlider.value = to;
        Assert.Equal(anim, Playing(m));
        var g = m.seasonObjects[0];
        Assert.Same(to <= 25 ? g.iceObject : to <= 50 ? g.winterObject : g.summerObject, Shown(g));
        Host.Advance(0.6f);
        Assert.Equal(music, Track(m.music));
        Assert.Equal("idle_" + anim.Split('_').Last(), Playing(m));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(72, true, "rain")]
    [InlineData(40, true, "snow")]
    [InlineData(10, true, "snow")]
    [InlineData(72, false, "sun")]
    [InlineData(10, false, "snow")]
    public void PrecipitationIsSnowWhenColdRainWhenWarmAndNoneInSun(int temp, bool wet, string sound)
    {
        var m = Learning();
        m.tempSlider.value = 40;
        m.tempSlider.value = temp;
        Click(m.sunButton);
        if (wet) Click(m.rainButton);
        Assert.Equal(wet && temp <= 50, m.snow[0].isPlaying);
        Assert.Equal(wet && temp > 50, m.rain[0].isPlaying);
        Assert.Equal((wet, !wet), (m.sunButton.interactable, m.rainButton.interactable));
        if (wet) Assert.Equal(temp > 50 ? "rain_response" : "snow_response", m.vo.currentClipName);
        string s = temp > 50 ? "sum" : temp > 25 ? "win" : "ice";
        Assert.Equal(wet ? "trans_" + s + "_" + s + "weather" : "trans_" + s + "weather_" + s, Playing(m));
        Host.Advance(0.6f);
        Assert.Equal(sound, Track(m.environmentSounds));
        AssertNoErrors();
    }

    [Fact]
    public void LearningArrowsPromptUntilUsedAndARandomPromptComesEvery30Seconds()
    {
        var m = Learning();
        Host.Advance(12.2f);
        Assert.Equal("temp_to", m.vo.currentClipName);
        m.tempSlider.value = 40;
        Host.Advance(12.1f);
        Assert.Equal("sun_to", m.vo.currentClipName);
        Click(m.sunButton);
        Host.Advance(6f);
        Assert.Contains(m.vo.currentClipName, new[] { "cloud_prompt", "animals_prompt", "characters_prompt" });
        Host.Advance(7f);
        Assert.Null(m.vo.currentClipName);
        AssertNoErrors();
    }

    static ThermometerController Thermometer(GameObject parent, ThermometerType type)
    {
        var t = Make<Image>(type.ToString(), parent.transform).gameObject.AddComponent<ThermometerController>();
        t.type = type;
        t.digitalReadout = Make<Text>("Readout", t.transform);
        t.mercuryFill = Make<Image>("Fill", t.transform).rectTransform;
        t.needle = Make<Image>("Needle", t.transform).rectTransform;
        t.transform.localPosition = new Vector3(0, -2000, 0);
        return t;
    }

    static WC_Explore_Manager Explore(out ThermometerController[] templates)
    {
        var root = Root();
        var m = Make<WC_Explore_Manager>("Manager", root.transform);
        var ui = Make<RectTransform>("Thermometers", root.transform).gameObject;
        m.thermometerButtons = Enumerable.Range(0, 3).Select(i => Pressy(ui, "Choose" + (ThermometerType)i, () => m.SelectThermometer(i))).ToArray();
        m.mercuryThermometer = Thermometer(ui, ThermometerType.MERCURY);
        m.gaugeThermometer = Thermometer(ui, ThermometerType.GAUGE);
        m.digitalThermometer = Thermometer(ui, ThermometerType.DIGITAL);
        templates = new[] { m.mercuryThermometer, m.gaugeThermometer, m.digitalThermometer };
        m.thermometerPositions = new[] { -200, 200 }.Select(x => { var r = Make<RectTransform>("Spot", ui.transform); r.localPosition = new Vector3(x, 0, 0); return r; }).ToArray();
        m.comparisonScenes = Enumerable.Range(0, 2).Select(i =>
        {
            var c = Make<TemperatureComparisonGroup>("Pair" + i, root.transform);
            (c.offStageDistance, c.leftTempRange, c.rightTempRange, c.leftWeather, c.rightWeather) = (12.8f, new Vector2(5, 40), new Vector2(60, 98), "cold", "hot");
            c.leftSceneChars = new[] { Clip(c.gameObject, "L0", "cold_Idle", "cold_click"), Clip(c.gameObject, "L1", "cold_Idle", "cold_click") };
            c.rightSceneChars = new[] { Clip(c.gameObject, "R0", "hot_Idle", "hot_click"), Clip(c.gameObject, "R1", "hot_Idle", "hot_click") };
            return c;
        }).ToArray();
        m.vo = Vo(root, "intro", "digital", "liquid", "dial", "arrow_to", "therm_to");
        root.SetActive(true);
        Host.Step();
        return m;
    }

    static ThermometerController[] Placed(WC_Explore_Manager m, ThermometerController[] templates) =>
        m.digitalThermometer.transform.parent.GetComponentsInChildren<ThermometerController>().Except(templates).ToArray();

    static float Reading(ThermometerController t)
    {
        if (t.type == ThermometerType.DIGITAL) return float.Parse(t.digitalReadout.text);
        if (t.type == ThermometerType.MERCURY) return t.mercuryFill.sizeDelta.y - 30;
        float z = t.needle.localEulerAngles.z;
        return (170 - (z > 180 ? z - 360 : z)) / 2.41f;
    }

    [Theory]
    [InlineData(ThermometerType.DIGITAL, "digital")]
    [InlineData(ThermometerType.MERCURY, "liquid")]
    [InlineData(ThermometerType.GAUGE, "dial")]
    public void ThermometersOfTheChosenTypeReadEachSidesTemperature(ThermometerType type, string clip)
    {
        var m = Explore(out var templates);
        Press(m.thermometerButtons[(int)type]);
        Assert.Equal(clip, m.vo.currentClipName);
        Host.Advance(2.1f);
        var placed = Placed(m, templates);
        Assert.Equal(2, placed.Length);
        var temps = new[] { m.comparisonScenes[0].LeftSceneTemp, m.comparisonScenes[0].RightSceneTemp };
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(type, placed[i].type);
            Assert.InRange(Reading(placed[i]) - (type == ThermometerType.DIGITAL ? Mathf.Round(temps[i]) : temps[i]), -0.01f, 0.01f);
            Assert.Equal((Vector2)m.thermometerPositions[i].localPosition, placed[i].GetComponent<RectTransform>().anchoredPosition);
        }
        AssertNoErrors();
    }

    [Fact]
    public void ExploreNewChoiceReplacesThermometersAndChangingSceneClearsThemAndPicksNewTemperatures()
    {
        var m = Explore(out var templates);
        var (a, b) = (m.comparisonScenes[0], m.comparisonScenes[1]);
        Assert.Equal("intro", m.vo.currentClipName);
        Host.Advance(10.1f);
        Assert.Equal("arrow_to", m.vo.currentClipName);
        Assert.Equal(Vector3.zero, a.transform.position);
        Assert.Equal(new Vector3(12.8f, 0, 0), b.transform.position);
        Press(m.thermometerButtons[(int)ThermometerType.DIGITAL]);
        Host.Advance(2.1f);
        var first = Placed(m, templates);
        Press(m.thermometerButtons[(int)ThermometerType.GAUGE]);
        Host.Step();
        Assert.All(first, t => Assert.True(t == null));
        Assert.All(Placed(m, templates), t => Assert.Equal(ThermometerType.GAUGE, t.type));
        Assert.Equal(2, Placed(m, templates).Length);

        var (left, right, who) = (b.LeftSceneTemp, b.RightSceneTemp, b.leftSceneChars.Single(c => c.gameObject.activeSelf));
        m.ChangeScene(1);
        Host.Advance(1f);
        Assert.Empty(Placed(m, templates));
        Assert.Equal(new Vector3(-12.8f, 0, 0), a.transform.position);
        Assert.Equal(Vector3.zero, b.transform.position);
        Assert.True(left != b.LeftSceneTemp && right != b.RightSceneTemp);
        Assert.InRange(b.LeftSceneTemp, 5, 40);
        var now = b.leftSceneChars.Single(c => c.gameObject.activeSelf);
        Assert.NotSame(who, now);
        Assert.Equal("cold_Idle", now.getCurrentSequence().name);
        Assert.Null(m.vo.currentClipName);
        AssertNoErrors();
    }

    static WC_UpClose_Manager UpClose()
    {
        var root = Root();
        WC_UpClose_Manager m = null;
        var buttons = new[] { Pressy(root, "Cold", () => m.OnTemperatureChange(0)), Pressy(root, "Hot", () => m.OnTemperatureChange(100)), Pressy(root, "Next", () => m.ChangeScene(1)) };
        m = Make<WC_UpClose_Manager>("Manager", root.transform);
        (m.tempButtons, m.nextButton) = (buttons[..2], buttons[2]);
        m.calloutArrows = new[] { Obj(root, "Arrow") };
        m.upCloseScenes = Enumerable.Range(0, 2).Select(i =>
        {
            var e = Make<UpCloseWeatherEnvironment>("Place" + i, root.transform);
            var s = e.gameObject;
            (e.hotScene, e.neutralScene, e.coldScene) = (Obj(s, "Hot"), Obj(s, "Mild"), Obj(s, "Cold"));
            e.characterPosition = Obj(Obj(s, "Stage"), "Spot").transform;
            UpCloseWeatherEnvironment.WCUCharacter C(string n) => new UpCloseWeatherEnvironment.WCUCharacter
            {
                clip = Clip(s, n, new[] { "swim", "coat" }.SelectMany(o => new[] { "_Idle", "_Correct", "_Incorrect" }.Select(a => n + o + a)).ToArray()),
                hotOutfit = n + "swim", coldOutfit = n + "coat", hotClip = n + "_hot", coldClip = n + "_cold"
            };
            (e.dot, e.del, e.dee) = (C("dot"), C("del"), C("dee"));
            return e;
        }).ToArray();
        m.vo = Vo(root, "dot_hot", "dot_cold", "del_hot", "del_cold", "dee_hot", "dee_cold", "ca_sfx", "wa_sfx", "wa_vo", "scene_to");
        root.SetActive(true);
        Host.Step();
        return m;
    }

    [Fact]
    public void UpCloseTemperatureGivesTheSceneAndRightOrWrongAnswerAndNextSceneBringsTheNextCharacter()
    {
        var m = UpClose();
        var (a, b) = (m.upCloseScenes[0], m.upCloseScenes[1]);
        bool hot = m.targetTemp == Env.HOT;
        Assert.Equal("del_" + (hot ? "hot" : "cold"), m.vo.currentClipName);
        Assert.True(a.del.clip.gameObject.activeSelf && !a.dot.clip.gameObject.activeSelf && a.neutralScene.activeSelf);
        Assert.Equal(a.characterPosition.position, a.del.clip.transform.position);
        string outfit = hot ? "delswim" : "delcoat";
        Assert.Equal(outfit + "_Idle", a.del.clip.getCurrentSequence().name);

        Press(m.tempButtons[hot ? 1 : 0]);
        Assert.Equal((hot, !hot, false), (a.hotScene.activeSelf, a.coldScene.activeSelf, a.neutralScene.activeSelf));
        Assert.Equal(outfit + "_Correct", a.del.clip.getCurrentSequence().name);
        Assert.Equal("ca_sfx", m.vo.currentClipName);
        Assert.False(m.calloutArrows[0].activeSelf);
        Press(m.tempButtons[hot ? 0 : 1]);
        Assert.Equal((!hot, hot), (a.hotScene.activeSelf, a.coldScene.activeSelf));
        Assert.Equal(outfit + "_Incorrect", a.del.clip.getCurrentSequence().name);
        Assert.Equal("wa_sfx", m.vo.currentClipName);
        Host.Advance(1.6f);
        Assert.Equal("wa_vo", m.vo.currentClipName);

        Press(m.nextButton);
        Assert.Equal("dee_" + (m.targetTemp == Env.HOT ? "hot" : "cold"), m.vo.currentClipName);
        Host.Advance(1.1f);
        Assert.Equal((-12.8f, 0f), (a.transform.position.x, b.transform.position.x));
        Assert.True(b.dee.clip.gameObject.activeSelf && b.neutralScene.activeSelf && m.calloutArrows[0].activeSelf);
        Assert.EndsWith("_Idle", b.dee.clip.getCurrentSequence().name);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(50, Env.COLD)]
    [InlineData(51, Env.NEUTRAL)]
    [InlineData(59, Env.NEUTRAL)]
    [InlineData(60, Env.HOT)]
    public void UpCloseIsColdAtFiftyOrBelowAndHotAtSixtyOrAbove(int temp, Env env)
    {
        var m = UpClose();
        var e = m.upCloseScenes[0];
        m.OnTemperatureChange(temp);
        Assert.Equal((env == Env.HOT, env == Env.COLD, env == Env.NEUTRAL), (e.hotScene.activeSelf, e.coldScene.activeSelf, e.neutralScene.activeSelf));
        string result = env == Env.NEUTRAL ? "_Idle" : env == m.targetTemp ? "_Correct" : "_Incorrect";
        Assert.EndsWith(result, e.del.clip.getCurrentSequence().name);
        AssertNoErrors();
    }

    static void Near(Color want, Color got) => Assert.True(Mathf.Abs(want.r - got.r) + Mathf.Abs(want.g - got.g) + Mathf.Abs(want.b - got.b) < 0.01f, want + " != " + got);

    [Fact]
    public void CycleGradientBlendsThroughItsColoursWrapsAndHoldsWhilePaused()
    {
        Host.FrameTime = 0.125f;
        var g = Make<MeshRenderer>("Sky").gameObject;
        g.SetActive(false);
        var mat = g.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        var c = g.AddComponent<CycleGradient>();
        (c.topColors, c.bottomColors, c.fadeTime) = (new[] { Color.red, Color.green, Color.blue }, new[] { Color.black, Color.white, Color.gray }, 1f);
        g.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            Host.Advance(i == 0 ? 0.25f : 1f);
            Near(Color.Lerp(c.topColors[i], c.topColors[(i + 1) % 3], 0.25f), mat.GetColor("_TopColor"));
            Near(Color.Lerp(c.bottomColors[i], c.bottomColors[(i + 1) % 3], 0.25f), mat.GetColor("_BottomColor"));
        }
        c.paused = true;
        var held = mat.GetColor("_TopColor");
        Host.Advance(0.5f);
        Assert.Equal(held, mat.GetColor("_TopColor"));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(3, 2)]
    [InlineData(1, 1)]
    public void CycleGradientSwitchesItsObjectOffWhenTheColourListsDoNotFit(int top, int bottom)
    {
        var g = Make<MeshRenderer>("Sky").gameObject;
        g.SetActive(false);
        var c = g.AddComponent<CycleGradient>();
        (c.topColors, c.bottomColors) = (Enumerable.Repeat(Color.red, top).ToArray(), Enumerable.Repeat(Color.blue, bottom).ToArray());
        g.SetActive(true);
        Host.Step();
        Assert.False(g.activeSelf);
        AssertNoErrors();
    }
}
