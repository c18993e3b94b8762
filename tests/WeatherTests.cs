// Weather Control: seasons and precipitation, thermometers, dressing by temperature, colour cycling.
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GearUpTests;

/// <summary>
/// Scene builders and probes such as Root, Make, Obj, Clip, Vo, Music, Seq, Track, Shots, Click,
/// Pressy and Press come from GearUpTests through the static import.
/// </summary>
public class WeatherTests : GameTest
{
    // Every test ends with no script exception caught in its frames.
    public override void Dispose() { try { AssertNoErrors(); } finally { base.Dispose(); } }

    static readonly string[] Kinds = { "sum", "win", "ice" }, Wet = { "weather", "" };
    /// <summary>
    /// Anims lists every name the bear clip is given: idle and click for each of sum, win and ice,
    /// with and without weather, plus a transition from each to each. A blank v puts weather on the
    /// first season and w on the second, so (sum, "", win, weather) gives
    /// trans_sumweather_winweather and (sum, weather, sum, weather) gives trans_sum_sumweather.
    /// That makes 3 × 2 × (2 + 6) = 48 names.
    /// </summary>
    static readonly string[] Anims = Kinds.SelectMany(a => Wet.SelectMany(w => new[] { "idle_" + a + w, "click_" + a + w }
        .Concat(Kinds.SelectMany(b => Wet.Select(v => "trans_" + a + (v == "" ? "weather_" : "_") + b + w))))).ToArray();

    /// <summary>
    /// The slider runs 0 to 100 and starts at 72. Its change event and the two buttons call
    /// straight into the manager, so tests drive it by setting value or clicking.
    /// </summary>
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
        // One tree has four season looks, and a pond with sunny and rainy looks is attached to the
        // tree as its precipitation group.
        var g = Make<SeasonObjectGroup>("Tree", r.transform);
        (g.summerObject, g.neutralObject, g.winterObject, g.iceObject) = (Obj(r, "Leaves"), Obj(r, "Bare"), Obj(r, "Snowy"), Obj(r, "Frozen"));
        var p = Make<PrecipitationObjectGroup>("Pond", r.transform);
        (p.sunnyObject, p.rainyObject, g.precipitationObjects, m.seasonObjects) = (Obj(r, "Sunny"), Obj(r, "Rainy"), new[] { p }, new[] { g });
        // The sky colours are grey for sumweather, white for win and blue for winweather; the
        // tests read them back from the sky sprite.
        var sky = Make<SeasonColorTransition>("Sky", r.transform);
        (sky.spriteList, sky.sumweather, sky.win, sky.winweather) = (new[] { Make<SpriteRenderer>("SkySprite", r.transform) }, Color.gray, Color.white, Color.blue);
        (m.seasonColors, m.sceneAnimations) = (new[] { sky }, new[] { Clip(r, "Bear", Anims) });
        (m.snow, m.rain) = (new[] { Make<ParticleSystem>("Snow", r.transform) }, new[] { Make<ParticleSystem>("Rain", r.transform) });
        (m.precipArrow, m.tempArrow) = (Obj(r, "PrecipArrow"), Obj(r, "TempArrow"));
        m.vo = Vo(r, "intro", "rain_response", "snow_response", "temp_to", "sun_to", "cloud_to", "cloud_prompt", "animals_prompt", "characters_prompt");
        (m.music, m.environmentSounds) = (Music(r, "cold", "hot"), Music(r, "sun", "snow", "rain"));
        // The root is switched on only after every field is set, and then one frame runs.
        r.SetActive(true);
        Host.Step();
        return m;
    }

    /// <summary>
    /// Single also asserts that exactly one of the four season looks is active.
    /// </summary>
    static GameObject Shown(WC_Learning_Manager m) { var g = m.seasonObjects[0]; return new[] { g.summerObject, g.neutralObject, g.winterObject, g.iceObject }.Single(o => o.activeSelf); }

    static string Playing(WC_Learning_Manager m) => Seq(m.sceneAnimations[0]);

    [Fact]
    public void LearningSliderAndButtonsSetSeasonPrecipitationAnimationsAndSound()
    {
        var m = Learning();
        var (g, sky) = (m.seasonObjects[0], m.seasonColors[0].spriteList[0]);
        // Started at 72 with rain: after 12.2 s the temperature prompt plays, the summer and rainy
        // looks show, rain falls and the rain button is not interactable. Hot music, rain sounds
        // and one screenshot are expected.
        Host.Advance(12.2f);
        Assert.Equal("temp_to", m.vo.currentClipName);
        Assert.Equal((g.summerObject, true, true, false, false), (Shown(m), g.precipitationObjects[0].rainyObject.activeSelf, m.rain[0].isPlaying, m.snow[0].isPlaying, m.rainButton.interactable));
        Assert.Equal(("hot", "rain", 1), (Track(m.music), Track(m.environmentSounds), Shots()));
        // Dropping to 40 starts the summer-to-winter transition at once and hides the temperature
        // arrow. 1.1 s later winter idles, the sky is blue, and cold music and snow play.
        m.tempSlider.value = 40;
        Assert.Equal(("trans_sumweather_winweather", g.winterObject, false), (Playing(m), Shown(m), m.tempArrow.activeSelf));
        Host.Advance(1.1f);
        Assert.Equal(("idle_winweather", Color.blue, "cold", "snow", true, false), (Playing(m), sky.color, Track(m.music), Track(m.environmentSounds), m.snow[0].isPlaying, m.rain[0].isPlaying));
        // The sun button swaps snow for sun at once, disabling itself and enabling rain; after 0.5
        // s the sky is white.
        Click(m.sunButton);
        Assert.Equal(("trans_winweather_win", true, false, false, true), (Playing(m), g.precipitationObjects[0].sunnyObject.activeSelf, m.snow[0].isPlaying, m.sunButton.interactable, m.rainButton.interactable));
        Host.Advance(0.5f);
        Assert.Equal(("idle_win", Color.white), (Playing(m), sky.color));
        // A click plays click_win and returns to idle within 0.5 s; the second screenshot appears
        // 1.1 s later.
        m.PlayOnClick(m.sceneAnimations[0]);
        Assert.Equal("click_win", Playing(m));
        Host.Advance(0.5f);
        Assert.Equal(("idle_win", 1), (Playing(m), Shots()));
        Host.Advance(1.1f);
        Assert.Equal(2, Shots());
        // Back at 80 with sun, the ambient track becomes sun. Rain then plays
        // trans_sum_sumweather, rain_response and rain particles, and 14.5 s later one of the two
        // closing prompts plays.
        m.tempSlider.value = 80;
        Host.Advance(0.6f);
        Assert.Equal("sun", Track(m.environmentSounds));
        Click(m.rainButton);
        Assert.Equal(("trans_sum_sumweather", "rain_response", true), (Playing(m), m.vo.currentClipName, m.rain[0].isPlaying));
        Host.Advance(14.5f);
        Assert.Contains(m.vo.currentClipName, new[] { "animals_prompt", "characters_prompt" });
    }

    // Once the temperature is used, the 12 s prompt points at the precipitation buttons instead.
    [Fact]
    public void PrecipitationArrowPromptsOnceTheTemperatureIsUsed()
    {
        var m = Learning();
        m.tempSlider.value = 40;
        Host.Advance(12.2f);
        Assert.Equal("sun_to", m.vo.currentClipName);
    }

    /// <summary>
    /// Seasons split at 25 and 50: up to 25 is ice, up to 50 is winter, above that is summer, and
    /// only summer gets the hot music. Crossing one threshold plays its transition at once; jumping
    /// across both, as in 72 to 25 or 10 to 100, is expected to go straight to the new season's
    /// idle. From 72 the first assignment changes nothing, because the slider already holds 72.
    /// </summary>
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
        // After 0.6 s the idle is named after the transition's last part; for example,
        // trans_winweather_iceweather gives idle_iceweather.
        Assert.Equal((music, "idle_" + anim.Split('_').Last()), (Track(m.music), Playing(m)));
    }

    // Digital shows whole numbers, mercury's bar is 30 high at 0 and 130 at 100, the needle turns from 170 to -71 degrees.
    static float Reading(ThermometerController t)
    {
        float z = t.needle.localEulerAngles.z;
        // Each display is turned back into degrees. The digital text is parsed, and the mercury
        // bar loses its 30 base. The needle angle is wrapped into -180 to 180 and mapped with (170
        // - angle) / 2.41, so 170° reads 0 and 289°, wrapped to -71°, reads 241 / 2.41 = 100.
        return t.type == ThermometerType.DIGITAL ? float.Parse(t.digitalReadout.text) : t.type == ThermometerType.MERCURY ? t.mercuryFill.sizeDelta.y - 30 : (170 - (z > 180 ? z - 360 : z)) / 2.41f;
    }

    [Fact]
    public void ExploreThermometersReadEachSideAndSceneChangeClearsThem()
    {
        var r = Root();
        var m = Make<WC_Explore_Manager>("Manager", r.transform);
        var ui = Make<RectTransform>("Thermometers", r.transform).gameObject;
        // Button i selects thermometer i, so the loop below presses the button numbered by the
        // ThermometerType it wants.
        m.thermometerButtons = Enumerable.Range(0, 3).Select(i => Pressy(ui, "Choose" + i, () => m.SelectThermometer(i))).ToArray();
        var kept = Enumerable.Range(0, 3).Select(i =>
        {
            // Three template thermometers, one per type, each with a readout, a fill and a needle;
            // the placed ones are expected to be copies of them.
            var t = Make<Image>("Thermometer" + i, ui.transform).gameObject.AddComponent<ThermometerController>();
            (t.type, t.digitalReadout, t.mercuryFill, t.needle) = ((ThermometerType)i, Make<Text>("Readout", t.transform), Make<Image>("Fill", t.transform).rectTransform, Make<Image>("Needle", t.transform).rectTransform);
            return t;
        }).ToArray();
        (m.mercuryThermometer, m.gaugeThermometer, m.digitalThermometer) = (kept[0], kept[1], kept[2]);
        // Two slots, left at x 0 and right at x 200, which the anchoredPosition check expects.
        m.thermometerPositions = new[] { Make<RectTransform>("Left", ui.transform), Make<RectTransform>("Right", ui.transform) };
        m.thermometerPositions[1].localPosition = new Vector3(200, 0, 0);
        m.comparisonScenes = Enumerable.Range(0, 2).Select(i =>
        {
            // Each pair's left temperature lies in 5 to 40 and its right in 60 to 98, and a pair
            // off stage sits 12.8 units away.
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
        // Placed leaves out the three templates, so it lists only the thermometers added to the
        // panel.
        ThermometerController[] Placed() => ui.GetComponentsInChildren<ThermometerController>().Except(kept).ToArray();
        Host.Advance(10.1f);
        // After 10.1 s the arrow prompt plays, with pair 0 on stage at 0 and pair 1 waiting at
        // 12.8.
        Assert.Equal(("arrow_to", Vector3.zero, new Vector3(12.8f, 0, 0)), (m.vo.currentClipName, a.transform.position, b.transform.position));
        // For each type, its VO plays on the press. 2.1 s later two thermometers of that type
        // stand at x 0 and x 200, reading the left and right temperatures to within 0.01; the
        // digital one is compared against the rounded value.
        foreach (var (type, clip) in new[] { (ThermometerType.DIGITAL, "digital"), (ThermometerType.GAUGE, "dial"), (ThermometerType.MERCURY, "liquid") })
        {
            Press(m.thermometerButtons[(int)type]);
            Assert.Equal(clip, m.vo.currentClipName);
            Host.Advance(2.1f);
            var (placed, temps) = (Placed(), new[] { a.LeftSceneTemp, a.RightSceneTemp });
            Assert.Equal(2, placed.Length);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal((type, i * 200f), (placed[i].type, placed[i].GetComponent<RectTransform>().anchoredPosition.x));
                Assert.InRange(Reading(placed[i]) - (type == ThermometerType.DIGITAL ? Mathf.Round(temps[i]) : temps[i]), -0.01f, 0.01f);
            }
        }
        // Pair 1's left temperature and visible left character are noted before ChangeScene(1). A
        // second later the placed thermometers are gone, pair 0 is off at -12.8, pair 1 is at 0
        // with no VO, and its left temperature and character are expected to have been picked
        // again.
        var (left, who) = (b.LeftSceneTemp, b.leftSceneChars.Single(c => c.gameObject.activeSelf));
        m.ChangeScene(1);
        Host.Advance(1f);
        Assert.Equal((0, -12.8f, 0f, (string)null), (Placed().Length, a.transform.position.x, b.transform.position.x, m.vo.currentClipName));
        Assert.True(left != b.LeftSceneTemp && b.LeftSceneTemp >= 5 && b.LeftSceneTemp <= 40);
        Assert.NotSame(who, b.leftSceneChars.Single(c => c.gameObject.activeSelf));
    }

    [Fact]
    public void UpCloseTemperatureGivesSceneAndRightOrWrongThenNextCharacter()
    {
        var r = Root();
        // m is declared before the buttons because their lambdas read it only when pressed, by
        // which time it is assigned. Cold passes 50 and Hot passes 60.
        WC_UpClose_Manager m = null;
        var buttons = new[] { Pressy(r, "Cold", () => m.OnTemperatureChange(50)), Pressy(r, "Hot", () => m.OnTemperatureChange(60)), Pressy(r, "Next", () => m.ChangeScene(1)) };
        m = Make<WC_UpClose_Manager>("Manager", r.transform);
        (m.tempButtons, m.nextButton, m.calloutArrows) = (buttons[..2], buttons[2], new[] { Obj(r, "Arrow") });
        // Two places, each with hot, mild and cold looks and a character spot at (3, -1) under a
        // Stage object. Every character has swim and coat sequences for Idle, Correct and
        // Incorrect.
        m.upCloseScenes = Enumerable.Range(0, 2).Select(i =>
        {
            var e = Make<UpCloseWeatherEnvironment>("Place" + i, r.transform);
            var s = e.gameObject;
            (e.hotScene, e.neutralScene, e.coldScene, e.characterPosition) = (Obj(s, "Hot"), Obj(s, "Mild"), Obj(s, "Cold"), Obj(Obj(s, "Stage"), "Spot", 3, -1).transform);
            var c = new[] { "dot", "del", "dee" }.Select(n => new UpCloseWeatherEnvironment.WCUCharacter { clip = Clip(s, n, "swim_Idle swim_Correct swim_Incorrect coat_Idle coat_Correct coat_Incorrect".Split(' ')),
                hotOutfit = "swim", coldOutfit = "coat", hotClip = n + "_hot", coldClip = n + "_cold" }).ToArray();
            (e.dot, e.del, e.dee) = (c[0], c[1], c[2]);
            return e;
        }).ToArray();
        m.vo = Vo(r, "dot_hot", "dot_cold", "del_hot", "del_cold", "dee_hot", "dee_cold", "ca_sfx", "wa_sfx", "wa_vo", "scene_to");
        r.SetActive(true);
        Host.Step();
        var (a, b) = (m.upCloseScenes[0], m.upCloseScenes[1]);
        // targetTemp is chosen by the manager, so the expected outfit and button follow it: hot
        // means swim and the Hot button.
        bool hot = m.targetTemp == WC_UpClose_Manager.EnvironmentType.HOT;
        string outfit = hot ? "swim" : "coat";
        // Del comes first: his hot or cold line plays, the mild look shows, and he idles in the
        // matching outfit.
        Assert.Equal(("del_" + (hot ? "hot" : "cold"), true, false, true), (m.vo.currentClipName, a.del.clip.gameObject.activeSelf, a.dot.clip.gameObject.activeSelf, a.neutralScene.activeSelf));
        Assert.Equal(outfit + "_Idle", Seq(a.del.clip));
        // The right button shows its look and plays Correct with ca_sfx. The wrong one then
        // switches the look and plays Incorrect with wa_sfx, and wa_vo follows 1.6 s later.
        Press(m.tempButtons[hot ? 1 : 0]);
        Assert.Equal((hot, !hot, false, outfit + "_Correct", "ca_sfx"), (a.hotScene.activeSelf, a.coldScene.activeSelf, a.neutralScene.activeSelf, Seq(a.del.clip), m.vo.currentClipName));
        Press(m.tempButtons[hot ? 0 : 1]);
        Assert.Equal((!hot, hot, outfit + "_Incorrect", "wa_sfx"), (a.hotScene.activeSelf, a.coldScene.activeSelf, Seq(a.del.clip), m.vo.currentClipName));
        Host.Advance(1.6f);
        Assert.Equal("wa_vo", m.vo.currentClipName);
        // Next starts Dee's line for the new target at once. 1.1 s later place 0 is off at -12.8,
        // and place 1 is at 0 with Dee idle, the mild look and the callout arrow showing.
        Press(m.nextButton);
        Assert.Equal("dee_" + (m.targetTemp == WC_UpClose_Manager.EnvironmentType.HOT ? "hot" : "cold"), m.vo.currentClipName);
        Host.Advance(1.1f);
        Assert.Equal((-12.8f, 0f, true, true, true), (a.transform.position.x, b.transform.position.x, b.dee.clip.gameObject.activeSelf, b.neutralScene.activeSelf, m.calloutArrows[0].activeSelf));
        Assert.EndsWith("_Idle", Seq(b.dee.clip));
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(3, 2)]
    [InlineData(1, 1)]
    public void CycleGradientBlendsWrapsPausesOrSwitchesOffWhenListsDoNotFit(int top, int bottom)
    {
        // Frames are an eighth of a second, so 0.25 s is two frames.
        Host.FrameTime = 0.125f;
        var g = Make<MeshRenderer>("Sky").gameObject;
        g.SetActive(false);
        var mat = g.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        var c = g.AddComponent<CycleGradient>();
        // Top colours come from the first three entries and bottom colours from index 3 on, giving
        // matched lists of 3, mismatched 3 and 2, or single colours.
        var colors = new[] { Color.red, Color.green, Color.blue, Color.white, Color.black, Color.gray };
        (c.topColors, c.bottomColors) = (colors.Take(top).ToArray(), colors.Skip(3).Take(bottom).ToArray());
        g.SetActive(true);
        // The object is expected to stay active only when the lists are equal and longer than one;
        // otherwise it switches itself off and the test ends.
        Assert.Equal(top == bottom && top > 1, g.activeSelf);
        // Each second moves one colour step. At 0.25 s the blend is 0.25 from colour 0 to 1, at
        // 1.25 s from 1 to 2, and at 2.25 s from 2 wrapping to (2 + 1) % 3 = 0.
        for (int i = 0; i < 3 && g.activeSelf; i++)
        {
            Host.Advance(i == 0 ? 0.25f : 1f);
            Assert.Equal(Color.Lerp(c.topColors[i], c.topColors[(i + 1) % 3], 0.25f), mat.GetColor("_TopColor"));
            Assert.Equal(Color.Lerp(c.bottomColors[i], c.bottomColors[(i + 1) % 3], 0.25f), mat.GetColor("_BottomColor"));
        }
        if (!g.activeSelf) return;
        // While paused, the top colour holds for another 0.5 s.
        c.paused = true;
        var held = mat.GetColor("_TopColor");
        Host.Advance(0.5f);
        Assert.Equal(held, mat.GetColor("_TopColor"));
    }
}
