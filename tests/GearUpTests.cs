// Gear Up (jobs 23-25): dressing for the weather behind the door, umbrellas in the rain, weather scenes and postcards.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GAF.Asset;
using GAF.Core;
using GAF.Objects;
using GAFInternal.Data;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using W = WeatherData.WeatherCondition;
using Kind = ClothingItem.ItemType;

public class GearUpTests : GameTest
{
    static readonly string[] Anims = { "Standing", "responsehat", "responsebody", "responsefeet", "happycorrect", "sadcold", "sadhot", "sadrain" };

    // An inactive scene root: everything built under it wakes when it is switched on, as a loaded scene does.
    static GameObject Root()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        Make<EventSystem>("EventSystem", root.transform);
        return root;
    }

    static GameObject Obj(GameObject root, string name, float x = 0, float y = 0)
    {
        var t = Make<Transform>(name, root.transform);
        t.position = new Vector3(x, y, 0);
        return t.gameObject;
    }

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

    static ClothingItem Item(Kind kind, string name, W? suits)
    {
        var item = ScriptableObject.CreateInstance<ClothingItem>();
        (item.type, item.itemName, item.itemSprite) = (kind, name, BlankSprite());
        (item.hot, item.cold, item.rain) = (suits == W.HOT, suits == W.COLD, suits == W.RAIN);
        return item;
    }

    static bool Suits(ClothingItem item, W w) => w == W.HOT ? item.hot : w == W.COLD ? item.cold : item.rain;

    // Three hats, five closet clothes and three shoes, each suiting one weather in turn; the defaults suit none.
    static GearUpAvatarController Avatar(GameObject root, out ClothingItem[] clothes)
    {
        clothes = new[] { Kind.HEAD, Kind.BODY, Kind.FEET }.SelectMany(k => Enumerable.Range(0, k == Kind.BODY ? 5 : 3)
            .Select(i => Item(k, k.ToString() + i, (W)(i % 3)))).ToArray();
        var defaults = new[] { Item(Kind.HEAD, "hair", null), Item(Kind.BODY, "shirt", null), Item(Kind.FEET, "bare", null) };
        var seqs = clothes.Concat(defaults).SelectMany(c => Anims.Select(a => c.itemName + "_" + a)).ToArray();
        var avatar = Make<GearUpAvatarController>("Avatar", root.transform);
        (avatar.head, avatar.body, avatar.feet) = (Clip(root, "Head", seqs), Clip(root, "Body", seqs), Clip(root, "Feet", seqs));
        (avatar.defaultHead, avatar.defaultBody, avatar.defaultFeet) = (defaults[0], defaults[1], defaults[2]);
        return avatar;
    }

    static List<GameObject> Buttons(GameObject root, string name, int count, float y) => Enumerable.Range(0, count).Select(i =>
    {
        var go = Obj(root, name + i, i * 2, y);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<TouchEvent>().mouseUp = new UnityEvent();
        return go;
    }).ToList();

    static GU_Learning_Manager Learning(out GameObject root, out ClothingItem[] clothes)
    {
        root = Root();
        Make<Camera>("Camera", root.transform).gameObject.tag = "MainCamera";
        var m = Make<GU_Learning_Manager>("Manager", root.transform);
        m.activeAvatar = Avatar(root, out clothes);
        m.allClothes = clothes;
        var r = root;
        m.cameraPositions = Enumerable.Range(0, 5).Select(i => Obj(r, "Cam" + i, i * 20, 1).transform).ToArray();
        m.characterPositions = Enumerable.Range(0, 5).Select(i => Obj(r, "Char" + i, i * 20, -2).transform).ToArray();
        (m.coldEnv, m.hotEnv, m.rainEnv) = (new[] { Obj(r, "Snow") }, new[] { Obj(r, "Sun") }, new[] { Obj(r, "Clouds") });
        (m.hatButtons, m.bodyButtons, m.feetButtons) = (Buttons(r, "Hat", 3, 6), Buttons(r, "Closet", 5, 3), Buttons(r, "Shoe", 3, 0));
        (m.nextButton, m.backButton) = (Make<Button>("Next", r.transform), Make<Button>("Back", r.transform));
        m.nextButton.onClick.AddListener(() => m.ChangeStage(1));
        m.backButton.onClick.AddListener(() => m.ChangeStage(-1));
        m.returnDoor = Make<SpriteRenderer>("Door", r.transform);
        m.windowSkip = Obj(r, "Skip");
        m.vo = Vo(r, "intro", "closet", "shoes", "hats", "door", "ca_sfx", "wa_sfx", "wa");
        m.music = Make<MusicManager>("Music", r.transform);
        m.music.baseTracks = new[] { SilentClip("base", 60) };
        m.music.overlayTracks = new[] { "cold", "hot" }.Select(n => new MusicManager.OverlayAudio { name = n, source = Make<AudioSource>(n, r.transform) }).ToArray();
        m.popOnEffects = Make<PlayRandomSound>("Pop", r.transform);
        m.popOnEffects.clipList = new[] { SilentClip("pop") };
        return m;
    }

    static W Weather(GU_Learning_Manager m) => m.coldEnv[0].activeSelf ? W.COLD : m.hotEnv[0].activeSelf ? W.HOT : W.RAIN;

    static ClothingItem On(GameObject button, ClothingItem[] clothes) => clothes.Single(c => c.itemSprite == button.GetComponent<SpriteRenderer>().sprite);

    // Taps a tappable button whose item does (or does not) suit the weather, turning the closet until one shows.
    static ClothingItem Dress(GU_Learning_Manager m, List<GameObject> buttons, ClothingItem[] clothes, W w, bool right)
    {
        GameObject b;
        while ((b = buttons.FirstOrDefault(x => x.GetComponent<BoxCollider2D>().enabled && Suits(On(x, clothes), w) == right)) == null) m.CycleClosetClothes(1);
        b.SendMessage("OnMouseDown");
        return On(b, clothes);
    }

    static void Click(Button b) => b.OnPointerClick(new PointerEventData(EventSystem.current));

    static string[] Shots(string kind) => Directory.GetFiles(Application.persistentDataPath, "screenshot_*_" + kind + ".png");

    [Fact]
    public void LearningRoundDressesForTheWeatherChecksAtTheDoorAndStartsTheNextWeather()
    {
        var m = Learning(out var root, out var clothes);
        var a = m.activeAvatar;
        root.SetActive(true);
        Host.Step();
        var w = Weather(m);
        Assert.Equal(1, new[] { m.coldEnv, m.hotEnv, m.rainEnv }.Count(e => e[0].activeSelf));
        Assert.Equal("intro", m.vo.currentClipName);
        Host.Advance(1.2f);
        Assert.Equal(0.2f, m.music.overlayTracks[w == W.COLD ? 0 : 1].source.volume, 3);
        Assert.Equal(0f, m.music.overlayTracks[w == W.COLD ? 1 : 0].source.volume, 3);
        Assert.True(m.windowSkip.activeSelf);
        Host.Advance(5f);
        Assert.Equal(m.cameraPositions[1].position, Camera.main.transform.position);
        Assert.Equal("closet", m.vo.currentClipName);
        Assert.False(m.nextButton.gameObject.activeSelf);

        var stages = new[] { (m.bodyButtons, a.body, "body"), (m.feetButtons, a.feet, "feet"), (m.hatButtons, a.head, "hat") };
        for (int s = 0; s < 3; s++)
        {
            var (buttons, clip, part) = stages[s];
            var item = Dress(m, buttons, clothes, w, true);
            Assert.Equal(item.itemName + "_response" + part, clip.getCurrentSequence().name);
            Host.Advance(0.5f);
            Assert.Equal(item.itemName + "_Standing", clip.getCurrentSequence().name);
            Assert.True(m.nextButton.gameObject.activeSelf);
            Click(m.nextButton);
            if (s == 2) break;
            Host.Advance(1.1f);
            Assert.Equal(m.cameraPositions[s + 2].position, Camera.main.transform.position);
            Assert.Equal(m.characterPositions[s + 2].position, a.transform.position);
            Assert.Equal(new[] { "shoes", "hats" }[s], m.vo.currentClipName);
        }

        Assert.Equal(m.cameraPositions[4].position, Camera.main.transform.position);
        Assert.Equal("ca_sfx", m.vo.currentClipName);
        Assert.Equal(a.currentBody.itemName + "_happycorrect", a.body.getCurrentSequence().name);
        Host.Advance(0.4f);
        Assert.True(m.returnDoor.color.a < 0.2f);
        Assert.Single(Shots("correct"));
        Host.Advance(0.7f);
        Assert.Equal(1f, m.returnDoor.color.a, 3);
        Host.Advance(9f);
        Assert.Equal((W)(((int)w + 1) % 3), Weather(m));
        Assert.Equal(m.cameraPositions[0].position, Camera.main.transform.position);
        Assert.Same(a.defaultBody, a.currentBody);
        Assert.Equal("intro", m.vo.currentClipName);
        AssertNoErrors();
    }

    [Fact]
    public void WrongOutfitPlaysTheWrongAnswerAndReEnteringKeepsTheWeather()
    {
        var m = Learning(out var root, out var clothes);
        root.SetActive(true);
        Host.Advance(6.1f);
        var w = Weather(m);
        foreach (var buttons in new[] { m.bodyButtons, m.feetButtons, m.hatButtons })
        {
            Host.Advance(1.1f);
            Dress(m, buttons, clothes, w, buttons != m.feetButtons);
            Click(m.nextButton);
        }
        Host.Step();
        Assert.Equal("wa_sfx", m.vo.currentClipName);
        Assert.Single(Shots("wrong"));
        Assert.Equal(m.activeAvatar.currentBody.itemName + "_sad" + w.ToString().ToLower(), m.activeAvatar.body.getCurrentSequence().name);
        m.ReEnterHouse();
        Host.Advance(12f);
        Assert.Equal(w, Weather(m));
        Assert.Equal(m.cameraPositions[1].position, Camera.main.transform.position);
        Assert.Null(m.vo.currentClipName);
        AssertNoErrors();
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
        var root = Root();
        var a = Avatar(root, out var clothes);
        root.SetActive(true);
        Host.Step();
        foreach (var kind in new[] { Kind.HEAD, Kind.BODY, Kind.FEET })
            a.ChangeDressItem(clothes.First(c => c.type == kind && Suits(c, w) != ((int)kind == wrongPart)));
        Assert.Equal(wrongPart < 0, a.IsDressedAppropriately(w));
        string anim = wrongPart < 0 ? "_happycorrect" : "_sad" + w.ToString().ToLower();
        Assert.Equal(a.currentHead.itemName + anim, a.head.getCurrentSequence().name);
        Host.Advance(1f);
        Assert.Equal(a.currentHead.itemName + anim, a.head.getCurrentSequence().name);
        AssertNoErrors();
    }

    [Fact]
    public void ClosetCyclesBothWaysAndOnlyItsMiddleThreeTakeTaps()
    {
        var m = Learning(out var root, out _);
        root.SetActive(true);
        Host.Step();
        var order = m.bodyButtons.ToArray();
        m.CycleClosetClothes(1);
        Host.Advance(0.6f);
        Assert.Equal(order.Last(), m.bodyButtons[0]);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(i * 2f, m.bodyButtons[i].transform.position.x, 3);
            Assert.Equal(i > 0 && i < 4, m.bodyButtons[i].GetComponent<BoxCollider2D>().enabled);
        }
        m.CycleClosetClothes(-1);
        m.CycleClosetClothes(-1);
        Host.Advance(0.6f);
        Assert.Equal(order.Skip(1).Append(order[0]), m.bodyButtons);
        Assert.Equal(8f, order[0].transform.position.x, 3);
        AssertNoErrors();
    }

    static BigPressyButton Pressy(GameObject root, string name)
    {
        var b = Make<Image>(name, root.transform).gameObject.AddComponent<BigPressyButton>();
        b.buttonIcon = Make<Image>(name + "Icon", b.transform).rectTransform;
        (b.mouseDown, b.mouseUp, b.upImage, b.downImage) = (new UnityEvent(), new UnityEvent(), BlankSprite(), BlankSprite());
        b.buttonHideOffset = new Vector2(0, -300);
        return b;
    }

    [Fact]
    public void LeakingUmbrellaKeepsThePairAndAGoodOneBringsTheNextPair()
    {
        var root = Root();
        var buttons = new[] { Pressy(root, "Left"), Pressy(root, "Right") };
        var m = Make<GU_UpClose_Manager>("Manager", root.transform);
        m.umbrellaSelectButtons = buttons;
        m.dotAnim = Clip(root, "Dot", "Raining_Idle", "Raining_Sad", "Raining_Happy");
        m.umbrellaObject = Make<GAFObject>("Umbrella", root.transform);
        m.umbrellaObject.gameObject.AddComponent<MeshRenderer>();
        Umbrella U(string n) => new Umbrella { umbrellaInScene = Obj(root, n), icon = BlankSprite() };
        (m.goodUmbrellas, m.badUmbrellas) = (new List<Umbrella> { U("good0"), U("good1") }, new List<Umbrella> { U("bad0"), U("bad1") });
        var good = m.goodUmbrellas.Select(u => u.icon).ToArray();
        (m.umbrellaRainParticles, m.rainDropHits, m.umbrellaDrips) = (Make<ParticleSystem>("Rain", root.transform), Make<ParticleSystem>("Hits", root.transform), Make<ParticleSystem>("Drips", root.transform));
        m.vo = Vo(root, "intro", "intro2", "wa_sfx", "wa1", "wa2", "ca_sfx");
        for (int i = 0; i < 2; i++) { int c = i; buttons[i].mouseDown.AddListener(() => m.ChooseUmbrella(c)); }
        root.SetActive(true);
        Host.Step();
        Sprite[] Pair() => buttons.Select(b => b.buttonIcon.GetComponent<Image>().sprite).ToArray();
        void Press(int i) { buttons[i].OnPointerDown(new PointerEventData(EventSystem.current)); buttons[i].OnPointerUp(new PointerEventData(EventSystem.current)); }
        var pair = Pair();
        Assert.Single(pair, s => good.Contains(s));
        Assert.Equal("Raining_Idle", m.dotAnim.getCurrentSequence().name);

        int bad = good.Contains(pair[0]) ? 1 : 0;
        Press(bad);
        var leaky = m.badUmbrellas.Single(u => u.icon == pair[bad]).umbrellaInScene;
        Assert.True(leaky.activeSelf);
        Assert.True(m.umbrellaRainParticles.collision.enabled);
        Assert.Equal("Raining_Sad", m.dotAnim.getCurrentSequence().name);
        Assert.Equal("wa_sfx", m.vo.currentClipName);
        Host.Advance(1.5f);
        Assert.Contains(m.vo.currentClipName, new[] { "wa1", "wa2" });
        Host.Advance(3f);
        Assert.Equal(pair, Pair());

        Press(1 - bad);
        Assert.False(leaky.activeSelf);
        Assert.Equal("Raining_Happy", m.dotAnim.getCurrentSequence().name);
        Assert.Equal("ca_sfx", m.vo.currentClipName);
        Host.Advance(1.1f);
        Assert.Equal(-300f, buttons[0].GetComponent<RectTransform>().anchoredPosition.y, 1);
        Host.Advance(3f);
        var next = Pair();
        Assert.Single(next, s => good.Contains(s));
        Assert.Empty(next.Intersect(pair));
        Assert.Equal("Raining_Idle", m.dotAnim.getCurrentSequence().name);
        Assert.False(m.umbrellaRainParticles.collision.enabled);
        Assert.DoesNotContain(m.goodUmbrellas.Concat(m.badUmbrellas), u => u.umbrellaInScene.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void WeatherSceneShowsOnlyItsItemsAndPostcardSlidesInWithItsCharactersClip()
    {
        var root = Root();
        var scene = Make<GearUpWeatherScene>("WeatherScene", root.transform);
        (scene.coldItems, scene.hotItems, scene.rainItems) = (Obj(root, "Cold"), Obj(root, "Hot"), Obj(root, "Rain"));
        var card = Make<PostcardScene>("Card", root.transform);
        card.transform.position = new Vector3(1, 2, 0);
        (card.sceneName, card.outfitName, card.offScreenDistance) = ("beach", "swim", 20);
        var poses = Enumerable.Range(1, 5).Select(i => "swim_0" + i).ToArray();
        var cardRoot = card.gameObject;
        (card.dot, card.del, card.dee) = (Clip(cardRoot, "Dot", poses), Clip(cardRoot, "Del", poses), Clip(cardRoot, "Dee", poses));
        card.vo = Vo(root, "beach_dot", "beach_del", "beach_dee");
        root.SetActive(true);
        Host.Step();

        foreach (W w in System.Enum.GetValues<W>())
        {
            scene.SetScene(w);
            Assert.Equal(new[] { w == W.COLD, w == W.HOT, w == W.RAIN }, new[] { scene.coldItems, scene.hotItems, scene.rainItems }.Select(g => g.activeSelf));
        }

        Assert.Equal(new Vector3(21, 2, 0), card.transform.position);
        Assert.False(card.dot.gameObject.activeSelf || card.del.gameObject.activeSelf || card.dee.gameObject.activeSelf);
        card.SetActiveCharacter(1);
        Assert.Equal(new[] { false, true, false }, new[] { card.dot, card.del, card.dee }.Select(c => c.gameObject.activeSelf));
        string first = card.del.getCurrentSequence().name;
        card.CyclePose();
        Assert.NotEqual(first, card.del.getCurrentSequence().name);
        for (int i = 0; i < 4; i++) card.CyclePose();
        Assert.Equal(first, card.del.getCurrentSequence().name);

        card.CardEnter(1);
        Host.Advance(0.9f);
        Assert.Equal(new Vector3(1, 2, 0), card.transform.position);
        Assert.Equal("beach_del", card.vo.currentClipName);
        card.CardExit(1);
        Assert.Null(card.vo.currentClipName);
        Host.Advance(0.9f);
        Assert.Equal(new Vector3(-19, 2, 0), card.transform.position);
        AssertNoErrors();
    }
}
