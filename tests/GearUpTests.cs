// Gear Up: dressing for the weather, umbrellas in the rain, weather scenes, postcards. Its scene helpers serve WeatherTests too.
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
using W = WeatherData.WeatherCondition;
using Kind = ClothingItem.ItemType;

/// <summary>
/// Scenes are assembled in code under an inactive root and switched on as a loaded scene would be.
/// They are then driven frame by frame through Host.
/// </summary>
public class GearUpTests : GameTest
{
    // Every test ends with no script exception caught in its frames.
    public override void Dispose() { try { AssertNoErrors(); } finally { base.Dispose(); } }

    // An inactive root: what is built under it wakes when it is switched on, as a loaded scene does.
    internal static GameObject Root()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        // Press and Click hand EventSystem.current to the handlers, so every scene built from Root
        // carries an EventSystem.
        Make<EventSystem>("EventSystem", root.transform);
        return root;
    }

    internal static GameObject Obj(GameObject root, string name, float x = 0, float y = 0)
    {
        var t = Make<Transform>(name, root.transform);
        t.position = new Vector3(x, y, 0);
        return t.gameObject;
    }

    internal static GAFMovieClip Clip(GameObject root, string name, params string[] seqs)
    {
        var clip = Make<GAFMovieClip>(name, root.transform);
        clip.asset = ScriptableObject.CreateInstance<GAFAnimationAsset>();
        // Sequence i spans frames i*10 to i*10+9, so the third name gets 20 to 29 and no ranges
        // overlap.
        for (int i = 0; i < seqs.Length; i++) clip.asset.sequences.Add(new GAFSequenceData(seqs[i], (uint)i * 10, (uint)i * 10 + 9));
        return clip;
    }

    internal static string Seq(GAFMovieClip clip) => clip.getCurrentSequence().name;

    internal static VOManager Vo(GameObject root, params string[] names)
    {
        var vo = Make<VOManager>("VO", root.transform);
        // Both languages get the same silent clip, so these scenes do not depend on the language.
        vo.clipList = names.Select(n => new VOManager.LocalizedClipSet { name = n, english = SilentClip(n), spanish = SilentClip(n) }).ToArray();
        return vo;
    }

    internal static MusicManager Music(GameObject root, params string[] overlays)
    {
        var m = Make<MusicManager>("Music", root.transform);
        m.baseTracks = new[] { SilentClip("base", 60) };
        m.overlayTracks = overlays.Select(n => new MusicManager.OverlayAudio { name = n, source = Make<AudioSource>(n, root.transform) }).ToArray();
        return m;
    }

    // The overlay that has faded in (0.5 s after a change).
    internal static string Track(MusicManager m) => m.overlayTracks.Single(t => t.source.volume > 0.1f).name;

    internal static BigPressyButton Pressy(GameObject root, string name, UnityAction action = null)
    {
        // The icon is a child Image; the umbrella test reads the offered choice from its sprite.
        var b = Make<Image>(name, root.transform).gameObject.AddComponent<BigPressyButton>();
        (b.buttonIcon, b.mouseDown) = (Make<Image>("Icon", b.transform).rectTransform, new UnityEvent());
        if (action != null) b.mouseDown.AddListener(action);
        return b;
    }

    /// <summary>
    /// Calls the pointer handler directly with a fresh event instead of simulating input.
    /// </summary>
    internal static void Press(BigPressyButton b) => b.OnPointerDown(new PointerEventData(EventSystem.current));

    internal static void Click(Button b) => b.OnPointerClick(new PointerEventData(EventSystem.current));

    /// <summary>
    /// Counts screenshot files whose names end in kind. For example, "_correct" matches
    /// screenshot_*_correct.png, and the empty default counts every screenshot.
    /// </summary>
    internal static int Shots(string kind = "") => Directory.GetFiles(Application.persistentDataPath, "screenshot_*" + kind + ".png").Length;

    static bool Suits(ClothingItem c, W w) => w == W.HOT ? c.hot : w == W.COLD ? c.cold : c.rain;

    // Three hats, five closet clothes and three shoes, each suiting one weather in turn; the defaults suit none.
    static GearUpAvatarController Avatar(GameObject r, out ClothingItem[] clothes)
    {
        // Item i suits weather i % 3: 0 hot, 1 cold, 2 rain. The five closet items therefore run
        // hot, cold, rain, hot, cold, and names join type and index, as in BODY3.
        ClothingItem Item(Kind k, int i)
        {
            var c = ScriptableObject.CreateInstance<ClothingItem>();
            (c.type, c.itemName, c.itemSprite, c.hot, c.cold, c.rain) = (k, k + "" + i, BlankSprite(), i % 3 == 0, i % 3 == 1, i % 3 == 2);
            return c;
        }
        var kinds = new[] { Kind.HEAD, Kind.BODY, Kind.FEET };
        // Eleven items in type order: three HEAD, five BODY, three FEET.
        clothes = kinds.SelectMany(k => Enumerable.Range(0, k == Kind.BODY ? 5 : 3).Select(i => Item(k, i))).ToArray();
        var plain = kinds.Select(k => Item(k, 5)).ToArray();
        // Index 5 gives 5 % 3 = 2, which would make the defaults rain gear; clearing rain leaves
        // them suiting no weather.
        plain[0].rain = plain[1].rain = plain[2].rain = false;
        // Each item gets eight sequences, such as HEAD0_Standing or BODY3_sadrain, and all three
        // body-part clips hold every one of them.
        var seqs = clothes.Concat(plain).SelectMany(c => "Standing responsehat responsebody responsefeet happycorrect sadcold sadhot sadrain".Split(' ').Select(a => c.itemName + "_" + a)).ToArray();
        var a = Make<GearUpAvatarController>("Avatar", r.transform);
        (a.head, a.body, a.feet, a.defaultHead, a.defaultBody, a.defaultFeet) = (Clip(r, "Head", seqs), Clip(r, "Body", seqs), Clip(r, "Feet", seqs), plain[0], plain[1], plain[2]);
        return a;
    }

    static List<GameObject> Buttons(GameObject r, string name, int count, float y) => Enumerable.Range(0, count).Select(i =>
    {
        // Buttons sit 2 units apart in x from 0 on the given row; Dress treats a button as
        // tappable only while its collider is enabled.
        var go = Obj(r, name + i, i * 2, y);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<TouchEvent>();
        return go;
    }).ToList();

    static GU_Learning_Manager Learning(out ClothingItem[] clothes)
    {
        var r = Root();
        // Tagged MainCamera so that Camera.main, read by Cam, finds it.
        Make<Camera>("Camera", r.transform).gameObject.tag = "MainCamera";
        var m = Make<GU_Learning_Manager>("Manager", r.transform);
        (m.activeAvatar, m.allClothes) = (Avatar(r, out clothes), clothes);
        // Five stages at x = 0, 20, 40, 60, 80 serve as both camera and character positions. The
        // round uses 0 as the start, 1 as the closet and 4 as the door.
        m.cameraPositions = m.characterPositions = Enumerable.Range(0, 5).Select(i => Obj(r, "Stage" + i, i * 20, 1).transform).ToArray();
        (m.coldEnv, m.hotEnv, m.rainEnv) = (new[] { Obj(r, "Snow") }, new[] { Obj(r, "Sun") }, new[] { Obj(r, "Clouds") });
        (m.hatButtons, m.bodyButtons, m.feetButtons) = (Buttons(r, "Hat", 3, 6), Buttons(r, "Closet", 5, 3), Buttons(r, "Shoe", 3, 0));
        (m.nextButton, m.backButton, m.returnDoor, m.windowSkip) = (Make<Button>("Next", r.transform), Make<Button>("Back", r.transform), Make<SpriteRenderer>("Door", r.transform), Obj(r, "Skip"));
        m.nextButton.onClick.AddListener(() => m.ChangeStage(1));
        m.backButton.onClick.AddListener(() => m.ChangeStage(-1));
        (m.vo, m.music) = (Vo(r, "intro", "closet", "shoes", "hats", "door", "ca_sfx", "wa_sfx", "wa"), Music(r, "cold", "hot"));
        m.popOnEffects = Make<PlayRandomSound>("Pop", r.transform);
        m.popOnEffects.clipList = new[] { SilentClip("pop") };
        r.SetActive(true);
        // One step after activation, so the scene's first frame has run before the test reads it.
        Host.Step();
        return m;
    }

    /// <summary>
    /// Falls back to RAIN when neither snow nor sun is active.
    /// </summary>
    static W Weather(GU_Learning_Manager m) => m.coldEnv[0].activeSelf ? W.COLD : m.hotEnv[0].activeSelf ? W.HOT : W.RAIN;

    /// <summary>
    /// Single throws unless exactly one item has the sprite the button shows.
    /// </summary>
    static ClothingItem On(GameObject b, ClothingItem[] clothes) => clothes.Single(c => c.itemSprite == b.GetComponent<SpriteRenderer>().sprite);

    // Taps a tappable button whose item does (or does not) suit the weather, turning the closet until one shows.
    static ClothingItem Dress(GU_Learning_Manager m, List<GameObject> buttons, ClothingItem[] clothes, W w, bool right)
    {
        GameObject b;
        while ((b = buttons.FirstOrDefault(x => x.GetComponent<BoxCollider2D>().enabled && Suits(On(x, clothes), w) == right)) == null) m.CycleClosetClothes(1);
        // The tap arrives as an OnMouseDown message, the name Unity uses for a mouse press on a
        // collider.
        b.SendMessage("OnMouseDown");
        return On(b, clothes);
    }

    Vector3 Cam => Camera.main.transform.position;

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LearningRoundDressesChecksAtTheDoorAndRestartsWithTheNextOrSameWeather(bool right)
    {
        var m = Learning(out var clothes);
        var (a, w) = (m.activeAvatar, Weather(m));
        // Exactly one environment is on at the start, and the intro line plays.
        Assert.Equal((1, "intro"), (new[] { m.coldEnv, m.hotEnv, m.rainEnv }.Count(e => e[0].activeSelf), m.vo.currentClipName));
        Host.Advance(1.2f);
        // Cold weather brings the cold overlay; hot and rain both bring hot.
        Assert.Equal(w == W.COLD ? "cold" : "hot", Track(m.music));
        Host.Advance(5f);
        // By 6.2 s the camera is at the closet stage, the closet line plays and Next stays hidden.
        Assert.Equal((m.cameraPositions[1].position, "closet", false), (Cam, m.vo.currentClipName, m.nextButton.gameObject.activeSelf));
        var order = m.bodyButtons.ToArray();
        // Turning the closet by 1 moves the last button to the front: slot i holds old button (i +
        // 4) % 5 at x = 2i, and only slots 1 to 3 take taps. Old button 4 becomes slot 0 at x 0
        // with its collider off.
        m.CycleClosetClothes(1);
        Host.Advance(0.6f);
        for (int i = 0; i < 5; i++)
            Assert.Equal((order[(i + 4) % 5], i * 2f, i > 0 && i < 4), (m.bodyButtons[i], m.bodyButtons[i].transform.position.x, m.bodyButtons[i].GetComponent<BoxCollider2D>().enabled));

        // Per stage: its buttons, the clip it dresses, the part named in the response sequence,
        // and the voice line of the stage after it.
        var stages = new[] { (m.bodyButtons, a.body, "body", "shoes"), (m.feetButtons, a.feet, "feet", "hats"), (m.hatButtons, a.head, "hat", "") };
        for (int s = 0; s < 3; s++)
        {
            var (buttons, clip, part, next) = stages[s];
            // In the wrong run only the shoes (stage 1) are chosen badly, so one wrong item is
            // enough to fail at the door.
            var item = Dress(m, buttons, clothes, w, right || s != 1);
            Assert.Equal(item.itemName + "_response" + part, Seq(clip));
            // The response sequence gives way to Standing within 0.5 s.
            Host.Advance(0.5f);
            Assert.Equal(item.itemName + "_Standing", Seq(clip));
            Click(m.nextButton);
            // After the hats, Next leads to the door rather than to another stage.
            if (s == 2) break;
            m.CycleClosetClothes(1);
            Host.Advance(1.1f);
            // Camera and avatar both move to stage s + 2, which plays its voice line.
            Assert.Equal((m.cameraPositions[s + 2].position, m.cameraPositions[s + 2].position, next), (Cam, a.transform.position, m.vo.currentClipName));
        }
        // A wrong outfit in COLD, for example, ends in _sadcold.
        string result = right ? "_happycorrect" : "_sad" + w.ToString().ToLower();
        Assert.Equal((m.cameraPositions[4].position, right ? "ca_sfx" : "wa_sfx", a.currentBody.itemName + result), (Cam, m.vo.currentClipName, Seq(a.body)));
        Host.Advance(0.4f);
        // At 0.4 s the door is nearly faded out and one screenshot with the matching suffix
        // exists; by 1.1 s it is back at full alpha.
        Assert.True(m.returnDoor.color.a < 0.2f && Shots(right ? "_correct" : "_wrong") == 1);
        Host.Advance(0.7f);
        Assert.Equal(1f, m.returnDoor.color.a, 3);
        // A wrong outfit waits for the player to go back in; a right one moves on by itself.
        if (!right) m.ReEnterHouse();
        Host.Advance(9f);
        // Right: the next WeatherCondition (wrapping after the third), the start stage, default
        // clothes and the intro line. Wrong: the same weather, the closet stage, the chosen body
        // kept and no voice.
        Assert.Equal((right ? (W)(((int)w + 1) % 3) : w, m.cameraPositions[right ? 0 : 1].position), (Weather(m), Cam));
        Assert.Equal(right ? (a.defaultBody, "intro") : (a.currentBody, null), (a.currentBody, m.vo.currentClipName));
    }

    [Theory]
    [InlineData(W.HOT, -1)]
    [InlineData(W.COLD, -1)]
    [InlineData(W.RAIN, -1)]
    [InlineData(W.HOT, 0)]
    [InlineData(W.COLD, 1)]
    [InlineData(W.RAIN, 2)]
    public void DressCheckNeedsAllThreeItemsRightForTheWeather(W w, int wrongPart)
    {
        var r = Root();
        var a = Avatar(r, out var clothes);
        r.SetActive(true);
        Host.Step();
        // wrongPart is compared with each ItemType's integer value; that kind gets an unsuitable
        // item. With -1 no kind matches, so all three items suit.
        foreach (var k in new[] { Kind.HEAD, Kind.BODY, Kind.FEET }) a.ChangeDressItem(clothes.First(c => c.type == k && Suits(c, w) != ((int)k == wrongPart)));
        Assert.Equal(wrongPart < 0, a.IsDressedAppropriately(w));
        // A second later the head clip shows happycorrect, or sad plus the weather in lower case.
        Host.Advance(1f);
        Assert.Equal(a.currentHead.itemName + (wrongPart < 0 ? "_happycorrect" : "_sad" + w.ToString().ToLower()), Seq(a.head));
    }

    [Fact]
    public void LeakingUmbrellaKeepsThePairAndAGoodOneBringsTheNext()
    {
        var r = Root();
        var buttons = new[] { Pressy(r, "Left"), Pressy(r, "Right") };
        var m = Make<GU_UpClose_Manager>("Manager", r.transform);
        (m.umbrellaSelectButtons, m.dotAnim) = (buttons, Clip(r, "Dot", "Raining_Idle", "Raining_Sad", "Raining_Happy"));
        m.umbrellaObject = Make<MeshRenderer>("Umbrella", r.transform).gameObject.AddComponent<GAF.Objects.GAFObject>();
        // Two good and two bad umbrellas, each with its own scene object and icon.
        List<Umbrella> U(string n) => Enumerable.Range(0, 2).Select(i => new Umbrella { umbrellaInScene = Obj(r, n + i), icon = BlankSprite() }).ToList();
        (m.goodUmbrellas, m.badUmbrellas) = (U("good"), U("bad"));
        var good = m.goodUmbrellas.Select(u => u.icon).ToArray();
        (m.umbrellaRainParticles, m.umbrellaDrips) = (Make<ParticleSystem>("Rain", r.transform), Make<ParticleSystem>("Drips", r.transform));
        m.vo = Vo(r, "intro", "intro2", "wa_sfx", "wa1", "wa2", "ca_sfx");
        // The loop variable is copied so each listener keeps its own index; capturing i would give
        // both listeners its final value, 2.
        for (int i = 0; i < 2; i++) { int c = i; buttons[i].mouseDown.AddListener(() => m.ChooseUmbrella(c)); }
        r.SetActive(true);
        Host.Step();
        Sprite[] Pair() => buttons.Select(b => b.buttonIcon.GetComponent<Image>().sprite).ToArray();
        var pair = Pair();
        // One of the offered pair is good; bad indexes the other.
        int bad = good.Contains(pair[0]) ? 1 : 0;
        Press(buttons[bad]);
        var leaky = m.badUmbrellas.Single(u => u.icon == pair[bad]).umbrellaInScene;
        // A bad choice shows its leaking umbrella, turns rain collision on, plays the sad
        // animation and the wrong-answer sound.
        Assert.Equal((true, true, "Raining_Sad", "wa_sfx"), (leaky.activeSelf, m.umbrellaRainParticles.collision.enabled, Seq(m.dotAnim), m.vo.currentClipName));
        Host.Advance(1.5f);
        // 1.5 s later one of the two wrong-answer lines plays.
        Assert.Contains(m.vo.currentClipName, new[] { "wa1", "wa2" });
        Host.Advance(3f);
        // The same pair is still offered, so the player can choose again.
        Assert.Equal(pair, Pair());

        Press(buttons[1 - bad]);
        // The good choice hides the leak at once, plays the happy animation and the right-answer
        // sound.
        Assert.Equal((false, "Raining_Happy", "ca_sfx"), (leaky.activeSelf, Seq(m.dotAnim), m.vo.currentClipName));
        Host.Advance(4.1f);
        // After 4.1 s both icons are new and exactly one is good; the animation is idle and
        // collision is off again.
        Assert.Empty(Pair().Intersect(pair));
        Assert.Single(Pair(), s => good.Contains(s));
        Assert.Equal(("Raining_Idle", false), (Seq(m.dotAnim), m.umbrellaRainParticles.collision.enabled));
    }

    [Fact]
    public void WeatherSceneShowsOnlyItsItemsAndPostcardSlidesInWithItsCharactersClip()
    {
        var r = Root();
        var scene = Make<GearUpWeatherScene>("WeatherScene", r.transform);
        var items = new[] { Obj(r, "Cold"), Obj(r, "Hot"), Obj(r, "Rain") };
        (scene.coldItems, scene.hotItems, scene.rainItems) = (items[0], items[1], items[2]);
        var card = Make<PostcardScene>("Card", r.transform);
        (card.transform.position, card.sceneName, card.outfitName, card.offScreenDistance) = (new Vector3(1, 2, 0), "beach", "swim", 20);
        // The characters are children of the card, so they move with it; each has five pose
        // sequences.
        var chars = new[] { "Dot", "Del", "Dee" }.Select(n => Clip(card.gameObject, n, "swim_01 swim_02 swim_03 swim_04 swim_05".Split(' '))).ToArray();
        (card.dot, card.del, card.dee, card.vo) = (chars[0], chars[1], chars[2], Vo(r, "beach_dot", "beach_del", "beach_dee"));
        r.SetActive(true);
        Host.Step();
        foreach (W w in new[] { W.COLD, W.HOT, W.RAIN })
        {
            scene.SetScene(w);
            Assert.Equal(new[] { w == W.COLD, w == W.HOT, w == W.RAIN }, items.Select(g => g.activeSelf));
        }
        card.SetActiveCharacter(1);
        Assert.Equal(new[] { false, true, false }, chars.Select(c => c.gameObject.activeSelf));
        // Five CyclePose calls give five different sequences on Del's clip.
        var poses = Enumerable.Range(0, 5).Select(i => { card.CyclePose(); return Seq(card.del); }).ToArray();
        Assert.Equal(5, poses.Distinct().Count());
        // Within 0.9 s the card slides to its start point (1, 2) and plays the line for this scene
        // and character.
        card.CardEnter(1);
        Host.Advance(0.9f);
        Assert.Equal((new Vector3(1, 2, 0), "beach_del"), (card.transform.position, card.vo.currentClipName));
        card.CardExit(1);
        Assert.Null(card.vo.currentClipName);
        Host.Advance(0.9f);
        // Sliding out moves the card offScreenDistance to the left: x = 1 − 20 = −19.
        Assert.Equal(new Vector3(-19, 2, 0), card.transform.position);
    }
}
