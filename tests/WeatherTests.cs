// Weather Control (jobs 26-29): seasons and precipitation, thermometers, dressing by temperature, colour cycling.
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GearUpTests;
using Env = WC_UpClose_Manager.EnvironmentType;

public class WeatherTests : GameTest
{
    static readonly string[] Kinds = { "sum", "win", "ice" }, Wet = { "weather", "" };
    static readonly string[] Anims = Kinds.SelectMany(a => Wet.SelectMany(w => new[] { "idle_" + a + w, "click_" + a + w }
        .Concat(Kinds.SelectMany(b => Wet.Select(v => "trans_" + a + (v == "" ? "weather_" : "_") + b + w))))).ToArray();

    static WC_Learning_Manager Learning()
    {
        var r = Root();
        var m = Make<WC_Learning_Manager>("Manager", r.transform);
        m.tempSlider = Make<Slider>("Temperature", r.transform);
        (m.tempSlider.maxValue, m.tempSlider.value) = (100, 72);
        m.tempSlider.onValueChanged.AddListener(_ => m.ChangeTemperature());
        (m.sunButton, m.rainButton) = (Make<Button>("Sun", r.transform), Make<Button>("Rain", r.transform));
        m.sunButton.onClick.AddListener(() => m.SetPrecipitation(false));
        m.rainButton.onClick.AddListener(() => m.SetPrecipitation(true));
        var g = Make<SeasonObjectGroup>("Tree", r.transform);
        (g.summerObject, g.neutralObject, g.winterObject, g.iceObject) = (Obj(r, "Leaves"), Obj(r, "Bare"), Obj(r, "Snowy"), Obj(r, "Frozen"));
        var p = Make<PrecipitationObjectGroup>("Pond", r.transform);
        (p.sunnyObject, p.rainyObject, g.precipitationObjects, m.seasonObjects) = (Obj(r, "Sunny"), Obj(r, "Rainy"), new[] { p }, new[] { g });
        var sky = Make<SeasonColorTransition>("Sky", r.transform);
        sky.spriteList = new[] { Make<SpriteRenderer>("SkySprite", r.transform) };
        (sky.sum, sky.sumweather, sky.win, sky.winweather, sky.ice, sky.iceweather) = (new Color(1, 1, 0), Color.gray, Color.white, Color.blue, new Color(0, 1, 1), Color.black);
        (m.seasonColors, m.sceneAnimations) = (new[] { sky }, new[] { Clip(r, "Bear", Anims) });
        (m.snow, m.rain) = (new[] { Make<ParticleSystem>("Snow", r.transform) }, new[] { Make<ParticleSystem>("Rain", r.transform) });
        (m.precipArrow, m.tempArrow) = (Obj(r, "PrecipArrow"), Obj(r, "TempArrow"));
        m.vo = Vo(r, "intro", "rain_response", "snow_response", "temp_to", "sun_to", "cloud_to", "cloud_prompt", "animals_prompt", "characters_prompt");
        (m.music, m.environmentSounds) = (Music(r, "cold", "hot"), Music(r, "sun", "snow", "rain"));
        r.SetActive(true);
        Host.Step();
        return m;
    }

    static GameObject Shown(WC_Learning_Manager m) { var g = m.seasonObjects[0]; return new[] { g.summerObject, g.neutralObject, g.winterObject, g.iceObject }.Single(o => o.activeSelf); }

    static string Playing(WC_Learning_Manager m) => Seq(m.sceneAnimations[0]);

    [Fact]
    public void LearningSliderAndButtonsSetSeasonPrecipitationAnimationsAndSound()
    {
        var m = Learning();
        var (g, sky) = (m.seasonObjects[0], m.seasonColors[0].spriteList[0]);
        Assert.Equal("intro", m.vo.currentClipName);
        Host.Advance(2.1f);
        Assert.Equal((g.summerObject, true, true, false, false), (Shown(m), g.precipitationObjects[0].rainyObject.activeSelf, m.rain[0].isPlaying, m.snow[0].isPlaying, m.rainButton.interactable));
        Assert.Equal(("hot", "rain", 1), (Track(m.music), Track(m.environmentSounds), Shots()));

        m.tempSlider.value = 40;
        Assert.Equal(("trans_sumweather_winweather", g.winterObject, false), (Playing(m), Shown(m), m.tempArrow.activeSelf));
        Host.Advance(1.1f);
        Assert.Equal(("idle_winweather", Color.blue, "cold", "snow"), (Playing(m), sky.color, Track(m.music), Track(m.environmentSounds)));
        Assert.Equal((true, false), (m.snow[0].isPlaying, m.rain[0].isPlaying));

        Click(m.sunButton);
        Assert.Equal(("trans_winweather_win", true, false, false, true), (Playing(m), g.precipitationObjects[0].sunnyObject.activeSelf, m.snow[0].isPlaying, m.sunButton.interactable, m.rainButton.interactable));
        Host.Advance(0.5f);
        Assert.Equal(("idle_win", Color.white), (Playing(m), sky.color));
        m.PlayOnClick(m.sceneAnimations[0]);
        Assert.Equal("click_win", Playing(m));
        Host.Advance(0.5f);
        Assert.Equal(("idle_win", 1), (Playing(m), Shots()));
        Host.Advance(1.1f);
        Assert.Equal(2, Shots());
        m.tempSlider.value = 10;
        Assert.Equal(("trans_win_ice", false), (Playing(m), m.snow[0].isPlaying));
        m.tempSlider.value = 40;
        m.tempSlider.value = 80;
        Click(m.rainButton);
        Assert.Equal(("trans_sum_sumweather", "rain_response", true, false), (Playing(m), m.vo.currentClipName, m.rain[0].isPlaying, m.rainButton.interactable));
        Click(m.sunButton);
        Host.Advance(0.6f);
        Assert.Equal(("sun", false), (Track(m.environmentSounds), m.rain[0].isPlaying));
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
        var g = m.seasonObjects[0];
        m.tempSlider.value = from;
        m.tempSlider.value = to;
        Assert.Equal((anim, to <= 25 ? g.iceObject : to <= 50 ? g.winterObject : g.summerObject), (Playing(m), Shown(m)));
        Host.Advance(0.6f);
        Assert.Equal((music, "idle_" + anim.Split('_').Last()), (Track(m.music), Playing(m)));
        AssertNoErrors();
    }

    [Fact]
    public void ArrowsPromptUntilUsedAndARandomPromptEvery30Seconds()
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

    static ThermometerController Thermometer(GameObject ui, ThermometerType type)
    {
        var t = Make<Image>(type.ToString(), ui.transform).gameObject.AddComponent<ThermometerController>();
        (t.type, t.digitalReadout) = (type, Make<Text>("Readout", t.transform));
        (t.mercuryFill, t.needle) = (Make<Image>("Fill", t.transform).rectTransform, Make<Image>("Needle", t.transform).rectTransform);
        return t;
    }

    // Digital shows whole numbers, mercury's bar is 30 high at 0 and 130 at 100, the needle turns from 170 to -71 degrees.
    static float Reading(ThermometerController t)
    {
        float z = t.needle.localEulerAngles.z;
        return t.type == ThermometerType.DIGITAL ? float.Parse(t.digitalReadout.text) : t.type == ThermometerType.MERCURY ? t.mercuryFill.sizeDelta.y - 30 : (170 - (z > 180 ? z - 360 : z)) / 2.41f;
    }

    [Fact]
    public void ExploreThermometersReadEachSideAndSceneChangeClearsThem()
    {
        var r = Root();
        var m = Make<WC_Explore_Manager>("Manager", r.transform);
        var ui = Make<RectTransform>("Thermometers", r.transform).gameObject;
        m.thermometerButtons = Enumerable.Range(0, 3).Select(i => Pressy(ui, "Choose" + i, () => m.SelectThermometer(i))).ToArray();
        var kept = new[] { ThermometerType.MERCURY, ThermometerType.GAUGE, ThermometerType.DIGITAL }.Select(t => Thermometer(ui, t)).ToArray();
        (m.mercuryThermometer, m.gaugeThermometer, m.digitalThermometer) = (kept[0], kept[1], kept[2]);
        m.thermometerPositions = new[] { -200, 200 }.Select(x => { var p = Make<RectTransform>("Spot", ui.transform); p.localPosition = new Vector3(x, 0, 0); return p; }).ToArray();
        m.comparisonScenes = Enumerable.Range(0, 2).Select(i =>
        {
            var c = Make<TemperatureComparisonGroup>("Pair" + i, r.transform);
            (c.offStageDistance, c.leftTempRange, c.rightTempRange, c.leftWeather, c.rightWeather) = (12.8f, new Vector2(5, 40), new Vector2(60, 98), "cold", "hot");
            c.leftSceneChars = new[] { Clip(c.gameObject, "L0", "cold_Idle"), Clip(c.gameObject, "L1", "cold_Idle") };
            c.rightSceneChars = new[] { Clip(c.gameObject, "R0", "hot_Idle"), Clip(c.gameObject, "R1", "hot_Idle") };
            return c;
        }).ToArray();
        m.vo = Vo(r, "intro", "digital", "liquid", "dial", "arrow_to", "therm_to");
        r.SetActive(true);
        Host.Step();
        var (a, b) = (m.comparisonScenes[0], m.comparisonScenes[1]);
        ThermometerController[] Placed() => ui.GetComponentsInChildren<ThermometerController>().Except(kept).ToArray();
        Assert.Equal("intro", m.vo.currentClipName);
        Host.Advance(10.1f);
        Assert.Equal(("arrow_to", Vector3.zero, new Vector3(12.8f, 0, 0)), (m.vo.currentClipName, a.transform.position, b.transform.position));

        foreach (var (type, clip) in new[] { (ThermometerType.DIGITAL, "digital"), (ThermometerType.GAUGE, "dial"), (ThermometerType.MERCURY, "liquid") })
        {
            Press(m.thermometerButtons[(int)type]);
            Assert.Equal(clip, m.vo.currentClipName);
            Host.Advance(2.1f);
            var placed = Placed();
            var temps = new[] { a.LeftSceneTemp, a.RightSceneTemp };
            Assert.Equal(2, placed.Length);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal((type, (Vector2)m.thermometerPositions[i].localPosition), (placed[i].type, placed[i].GetComponent<RectTransform>().anchoredPosition));
                Assert.InRange(Reading(placed[i]) - (type == ThermometerType.DIGITAL ? Mathf.Round(temps[i]) : temps[i]), -0.01f, 0.01f);
            }
        }

        var (left, who) = (b.LeftSceneTemp, b.leftSceneChars.Single(c => c.gameObject.activeSelf));
        m.ChangeScene(1);
        Host.Advance(1f);
        Assert.Equal((0, new Vector3(-12.8f, 0, 0), Vector3.zero, (string)null), (Placed().Length, a.transform.position, b.transform.position, m.vo.currentClipName));
        Assert.NotEqual(left, b.LeftSceneTemp);
        Assert.InRange(b.LeftSceneTemp, 5, 40);
        Assert.NotSame(who, b.leftSceneChars.Single(c => c.gameObject.activeSelf));
        AssertNoErrors();
    }

    [Fact]
    public void UpCloseTemperatureGivesSceneAndRightOrWrongThenNextCharacter()
    {
        var r = Root();
        WC_UpClose_Manager m = null;
        var buttons = new[] { Pressy(r, "Cold", () => m.OnTemperatureChange(50)), Pressy(r, "Hot", () => m.OnTemperatureChange(60)), Pressy(r, "Next", () => m.ChangeScene(1)) };
        m = Make<WC_UpClose_Manager>("Manager", r.transform);
        (m.tempButtons, m.nextButton, m.calloutArrows) = (buttons[..2], buttons[2], new[] { Obj(r, "Arrow") });
        m.upCloseScenes = Enumerable.Range(0, 2).Select(i =>
        {
            var e = Make<UpCloseWeatherEnvironment>("Place" + i, r.transform);
            var s = e.gameObject;
            (e.hotScene, e.neutralScene, e.coldScene, e.characterPosition) = (Obj(s, "Hot"), Obj(s, "Mild"), Obj(s, "Cold"), Obj(Obj(s, "Stage"), "Spot", 3, -1).transform);
            UpCloseWeatherEnvironment.WCUCharacter C(string n) => new UpCloseWeatherEnvironment.WCUCharacter
            {
                clip = Clip(s, n, new[] { "swim", "coat" }.SelectMany(o => new[] { "_Idle", "_Correct", "_Incorrect" }.Select(a => n + o + a)).ToArray()),
                hotOutfit = n + "swim", coldOutfit = n + "coat", hotClip = n + "_hot", coldClip = n + "_cold"
            };
            (e.dot, e.del, e.dee) = (C("dot"), C("del"), C("dee"));
            return e;
        }).ToArray();
        m.vo = Vo(r, "dot_hot", "dot_cold", "del_hot", "del_cold", "dee_hot", "dee_cold", "ca_sfx", "wa_sfx", "wa_vo", "scene_to");
        r.SetActive(true);
        Host.Step();
        var (a, b) = (m.upCloseScenes[0], m.upCloseScenes[1]);
        bool hot = m.targetTemp == Env.HOT;
        string outfit = hot ? "delswim" : "delcoat";
        Assert.Equal(("del_" + (hot ? "hot" : "cold"), true, false, true), (m.vo.currentClipName, a.del.clip.gameObject.activeSelf, a.dot.clip.gameObject.activeSelf, a.neutralScene.activeSelf));
        Assert.Equal((a.characterPosition.position, outfit + "_Idle"), (a.del.clip.transform.position, Seq(a.del.clip)));

        m.OnTemperatureChange(55);
        Assert.Equal((true, outfit + "_Idle", false), (a.neutralScene.activeSelf, Seq(a.del.clip), m.calloutArrows[0].activeSelf));
        Press(m.tempButtons[hot ? 1 : 0]);
        Assert.Equal((hot, !hot, false), (a.hotScene.activeSelf, a.coldScene.activeSelf, a.neutralScene.activeSelf));
        Assert.Equal((outfit + "_Correct", "ca_sfx"), (Seq(a.del.clip), m.vo.currentClipName));
        Press(m.tempButtons[hot ? 0 : 1]);
        Assert.Equal((!hot, hot, outfit + "_Incorrect", "wa_sfx"), (a.hotScene.activeSelf, a.coldScene.activeSelf, Seq(a.del.clip), m.vo.currentClipName));
        Host.Advance(1.6f);
        Assert.Equal("wa_vo", m.vo.currentClipName);

        Press(m.nextButton);
        Assert.Equal("dee_" + (m.targetTemp == Env.HOT ? "hot" : "cold"), m.vo.currentClipName);
        Host.Advance(1.1f);
        Assert.Equal((-12.8f, 0f), (a.transform.position.x, b.transform.position.x));
        Assert.True(b.dee.clip.gameObject.activeSelf && b.neutralScene.activeSelf && m.calloutArrows[0].activeSelf);
        Assert.EndsWith("_Idle", Seq(b.dee.clip));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(3, 2)]
    [InlineData(1, 1)]
    public void CycleGradientBlendsWrapsPausesOrSwitchesOffWhenListsDoNotFit(int top, int bottom)
    {
        Host.FrameTime = 0.125f;
        var g = Make<MeshRenderer>("Sky").gameObject;
        g.SetActive(false);
        var mat = g.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        var c = g.AddComponent<CycleGradient>();
        var colors = new[] { Color.red, Color.green, Color.blue, Color.white, Color.black, Color.gray };
        (c.topColors, c.bottomColors, c.fadeTime) = (colors.Take(top).ToArray(), colors.Skip(3).Take(bottom).ToArray(), 1f);
        g.SetActive(true);
        Assert.Equal(top == bottom && top > 1, g.activeSelf);
        for (int i = 0; i < 3 && g.activeSelf; i++)
        {
            Host.Advance(i == 0 ? 0.25f : 1f);
            Assert.Equal(Color.Lerp(c.topColors[i], c.topColors[(i + 1) % 3], 0.25f), mat.GetColor("_TopColor"));
            Assert.Equal(Color.Lerp(c.bottomColors[i], c.bottomColors[(i + 1) % 3], 0.25f), mat.GetColor("_BottomColor"));
        }
        c.paused = true;
        var held = mat.GetColor("_TopColor");
        Host.Advance(0.5f);
        Assert.Equal(held, mat.GetColor("_TopColor"));
        AssertNoErrors();
    }
}
