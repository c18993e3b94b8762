// Waterways: the learning, explore and pool scenes and the water pieces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GAF.Asset;
using GAF.Core;
using GAFInternal.Data;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Water2DTool;
using Xunit;

/// <summary>
/// Drives the waterways game's managers and water pieces through whole play sessions on a stepped
/// clock. Each scene is built from plain GameObjects under an inactive root, and small builders
/// fill in the manager's fields. Start then switches the root on and runs one frame, so the
/// managers wake with everything already in place. Player input is faked: DragOut calls the drawer
/// item's pointer handlers directly and sets Host.MousePosition, TouchDrag receives OnPointerDown
/// and OnPointerUp, and Pour sends trigger messages as the physics would. Host.Advance then moves
/// time forward, and the assertions read the resulting VO clip, animation sequence, activity and
/// position.
/// </summary>
public class WaterwaysTests : GameTest
{
    /// <summary>
    /// Activity is set before anything is attached, so components added to an inactive object stay
    /// asleep. The parent is set without keeping world position, and position is then set in world
    /// space, so x and y are world coordinates even under a parent.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Makes a fresh object through Obj and returns only its new component; callers reach the
    /// object through that component.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component => Obj(name, parent, x, y).AddComponent<T>();

    // A scene is built under an inactive root, then switched on at once as a scene load wakes its objects.
    static Transform Root()
    {
        var root = Obj("Scene", null, 0, 0, false).transform;
        var cam = Add<Camera>("Camera", root);
        // The camera is orthographic and sits 10 units back on z, so mapping between screen pixels
        // and the z = 0 plane depends on x and y alone.
        cam.orthographic = true;
        cam.transform.position = new Vector3(0, 0, -10);
        return root;
    }

    static T Start<T>(T manager) where T : Component
    {
        // transform.root reaches the scene root even from a nested manager, so every object built
        // under it wakes together. The single Host.Step runs one frame before the test reads any
        // state.
        manager.transform.root.gameObject.SetActive(true);
        Host.Step();
        return manager;
    }

    /// <summary>
    /// The Vector2 conversion drops the z of the result, so comparisons use x and y only.
    /// </summary>
    static Vector2 World(float x, float y) => Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));

    static VOManager Vo(Transform root, params string[] names)
    {
        var vo = Add<VOManager>("VO", root);
        // Every name gets a silent clip in both language fields, so tests check currentClipName
        // rather than any sound.
        vo.clipList = names.Select(n => new VOManager.LocalizedClipSet { name = n, english = SilentClip(n), spanish = SilentClip(n) }).ToArray();
        return vo;
    }

    static GAFMovieClip Gaf(Transform root, params string[] sequences)
    {
        // The clip object is named after the first sequence, so at least one name is required.
        // Each sequence spans frames 0 to 9, and the parenthesized assignment sets the asset first
        // and then its sequence list.
        var clip = Add<GAFMovieClip>(sequences[0], root);
        (clip.asset = ScriptableObject.CreateInstance<GAFAnimationAsset>()).sequences = sequences.Select(s => new GAFSequenceData(s, 0, 9)).ToList();
        return clip;
    }

    // The drawer band lies along the bottom 120 px of the screen.
    static UniversalUIDrawer Drawer(Transform root)
    {
        // Main and sub buttons share one empty array, so the drawer has no buttons.
        var d = Add<UniversalUIDrawer>("Drawer", root);
        d.mainButtons = d.subButtons = new UniversalUIButton[0];
        d.mainItemDrawer = Add<RectTransform>("Panel", d.transform);
        d.drawerContent = Add<RectTransform>("Content", d.transform);
        // At 1024 by 120, centred on (512, 60), the content spans x 0 to 1024 in screen pixels.
        d.drawerContent.sizeDelta = new Vector2(1024, 120);
        d.drawerContent.position = new Vector3(512, 60, 0);
        return d;
    }

    static GameObject Tray(UniversalUIDrawer d, int i, Action<GameObject> onRelease)
    {
        // Trays sit 100 px apart along the band's middle row: tray 0 at x 60, tray 1 at 160, tray
        // 8 at 860.
        var t = Add<RectTransform>("Tray" + i, d.drawerContent);
        t.position = new Vector3(60 + 100 * i, 60, 0);
        // The release listener hands the tray's own GameObject to the callback, so the callback
        // receives the tray that was released.
        t.gameObject.AddComponent<DraggableUIDrawerItem>().onRelease.AddListener(() => onRelease(t.gameObject));
        return t.gameObject;
    }

    static void DragOut(GameObject tray, float x, float y, float fromY = 60)
    {
        var item = tray.GetComponent<DraggableUIDrawerItem>();
        // The drag starts at the tray's x and at fromY, which defaults to 60, inside the drawer
        // band.
        var e = new PointerEventData(null) { position = new Vector2(tray.transform.position.x, fromY) };
        item.OnBeginDrag(e);
        // One delta carries the whole move; for example, from (60, 60) to (600, 400) it is (540,
        // 340). Begin, drag and end all happen within one frame.
        e.delta = new Vector2(x, y) - e.position;
        // Host.MousePosition is set as well, so code that reads the mouse rather than the event
        // also sees the drop point.
        Host.MousePosition = e.position = new Vector2(x, y);
        item.OnDrag(e);
        item.OnEndDrag(e);
    }

    static TouchDrag Draggable(GameObject go, float bottom, float top)
    {
        var drag = go.AddComponent<TouchDrag>();
        // Constraints keep the object within x -4 to 4 and y bottom to top; Fence gives
        // ScootOverlappingObjects these same corners.
        drag.useConstraints = true;
        (drag.bottomLeft, drag.topRight) = (new Vector2(-4, bottom), new Vector2(4, top));
        return drag;
    }

    static WaterWallObject Fence(Transform root, int i, Action<WaterWallObject> onDrag, Action<WaterWallObject> onDrop)
    {
        // The fence is built inactive and is expected to appear only once its tray is dragged out.
        // Its child SpriteRenderer is what the half-alpha check reads, and its BoxCollider2D is
        // what the overlap check reads.
        var go = Obj("Fence" + i, root, 0, 0, false);
        Add<SpriteRenderer>("Art", go.transform);
        go.AddComponent<BoxCollider2D>();
        var drag = Draggable(go, -2, 2);
        var scoot = go.AddComponent<ScootOverlappingObjects>();
        (scoot.maxResultsToCheck, scoot.useConstraints, scoot.bottomLeft, scoot.topRight) = (4, true, drag.bottomLeft, drag.topRight);
        var wall = go.AddComponent<WaterWallObject>();
        // Drag and release pass the wall itself, so OnFenceItemDrag and OnFenceItemDrop receive
        // the fence that moved.
        drag.dragEvent.AddListener(() => onDrag(wall));
        drag.releaseEvent.AddListener(() => onDrop(wall));
        return wall;
    }

    static Bucket Bowl(Transform parent, float target, float x = 0)
    {
        // The trigger box is 2 by 1 around the bowl. The fill art is placed at the bowl's own x,
        // so its local position starts at zero, which is the value the explore reset check
        // expects. (1, 1) is the local position expected once the bowl is full.
        var b = Add<Bucket>("Bowl", parent, x);
        var box = b.gameObject.AddComponent<BoxCollider2D>();
        (box.isTrigger, box.size) = (true, new Vector2(2, 1));
        (b.waterTargetLevel, b.waterFillArt, b.waterArtFullPos) = (target, Obj("Fill", b.transform, x), Vector2.one);
        return b;
    }

    // What the physics sends when drops enter a trigger.
    static void Pour(Component into, int drops)
    {
        // One active drop collider is made at the origin and sent again and again, so each message
        // counts as one drop although only one object exists.
        var drop = Add<CircleCollider2D>("Drop");
        for (int i = 0; i < drops; i++) into.SendMessage("OnTriggerEnter2D", drop);
    }

    static WW_Learning_Manager Learning()
    {
        var root = Root();
        var m = Add<WW_Learning_Manager>("Manager", root);
        m.vo = Vo(root, "setup1", "setup2", "prompt_hose", "end1");
        m.endOfRoundVo = new[] { "end1" };
        m.music = Add<MusicManager>("Music", root);
        (m.music.baseTracks, m.music.overlayTracks) = (new[] { SilentClip("music", 60) }, new MusicManager.OverlayAudio[0]);
        (m.choiceDrawer, m.trayReturnZoneSize) = (Drawer(root), 0.5f);
        // Two scenes; each adds one fence and tray pair to the shared item list.
        m.sceneList = new WaterwaysLearningScene[2];
        m.itemList = new List<WW_Learning_Manager.FenceObjectGroup>();
        for (int i = 0; i < 2; i++)
        {
            var s = m.sceneList[i] = Add<WaterwaysLearningScene>("Scene" + i, root);
            // setupVO becomes setup1 and setup2. Scene i's water target is at (2 + i, -3), so
            // scene 1's bowl spot is (3, -3).
            s.setupVO = "setup" + (i + 1);
            s.waterTargetPosition = Obj("Target", s.transform, 2 + i, -3).transform;
            // Scenes start with no choices and only scene 0 is then given both trays, so moving to
            // scene 1 is expected to hide every tray.
            s.possibleObjects = new GameObject[0];
            m.itemList.Add(new WW_Learning_Manager.FenceObjectGroup { fenceItem = Fence(root, i, m.OnFenceItemDrag, m.OnFenceItemDrop), trayItem = Tray(m.choiceDrawer, i, m.AddItemToScene) });
        }
        m.sceneList[0].possibleObjects = m.itemList.Select(g => g.trayItem).ToArray();
        var drop = Obj("Drop", null, 0, 0, false);
        drop.AddComponent<CircleCollider2D>().radius = 0.1f;
        drop.AddComponent<ConstantForce2D>().force = new Vector2(0, -20);   // as gravity would
        drop.AddComponent<AutoDespawn>();
        // The hose at x 2 is what fills the bowl in the main test; the prompt test moves it to x
        // -20 so that only poured drops count.
        m.waterSource = Add<WaterSpawner>("Hose", root, 2);
        (m.waterSource.waterPrefab, m.waterSource.spawnerWidth) = (drop, 1);
        // The target is 10 drops; reaching it raises onFill, which calls OnSceneSuccess.
        m.waterDish = Bowl(root, 10);
        m.waterDish.onFill.AddListener(m.OnSceneSuccess);
        // The dog's sequences are Idle, walk and drink. It starts at (-6, -3) and is expected to
        // end 1.5 units left of the bowl.
        m.dog = Gaf(root, "Idle", "walk", "drink");
        (m.dogStartPosition, m.dogOffsetFromBowl) = (new Vector2(-6, -3), new Vector2(-1.5f, 0));
        (m.del, m.delCallouts) = (Obj("Del", root, -4, 3), new[] { Obj("Callout", root) });
        (m.delSpray, m.waterWipe) = (Gaf(root, "wipe"), Add<Animator>("Wipe", root));
        return Start(m);
    }

    [Fact]
    public void Learning_PlaceAndReturnChoices_FillBowl_DogDrinks_NextScene()
    {
        var m = Learning();
        var trays = m.itemList.Select(g => g.trayItem).ToArray();
        var fences = m.itemList.Select(g => g.fenceItem).ToArray();
        // At start both trays show, the drawer is open, and scene 0's setup1 line is playing.
        Assert.True(trays.All(t => t.activeSelf) && m.choiceDrawer.IsOpen);
        Assert.Equal("setup1", m.vo.currentClipName);

        // Dropping tray 0 at screen (600, 400) hides the tray and shows fence 0 exactly at the
        // matching world point.
        DragOut(trays[0], 600, 400);
        Assert.True(!trays[0].activeSelf && fences[0].gameObject.activeSelf);
        Assert.Equal(World(600, 400), (Vector2)fences[0].transform.position);
        DragOut(trays[1], 600, 400);
        Host.Advance(0.3f);   // the two overlap: scooted apart
        Assert.False(fences[0].GetComponent<Collider2D>().IsTouching(fences[1].GetComponent<Collider2D>()));

        // Holding fence 0 at world y -2, the bottom of its drag box, is expected to dim every
        // sprite to half alpha. Releasing it there sends the fence back to its tray.
        var drag = fences[0].DragScript;
        drag.OnPointerDown(null);
        Host.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, -2, 0));
        Host.Step();
        Assert.All(fences[0].GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(0.5f, s.color.a));
        drag.OnPointerUp(null);
        Assert.True(!fences[0].gameObject.activeSelf && trays[0].activeSelf);

        // With fence 0 back in its tray and fence 1 still placed, the bowl is expected to be full
        // within 2 s, with the hose off and the dog walking. 4 s later the dog drinks at bowl x
        // plus offset, 0 + -1.5 = -1.5, to three decimals, and exactly one success screenshot
        // exists.
        Host.Advance(2f);
        Assert.True(m.waterDish.isFull && !m.waterSource.activated);
        Assert.Equal("walk", m.dog.getCurrentSequence().name);
        Host.Advance(4f);
        Assert.Equal("drink", m.dog.getCurrentSequence().name);
        Assert.Equal(m.waterDish.transform.position.x + m.dogOffsetFromBowl.x, m.dog.transform.position.x, 3);
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "screenshot_*_correct.png"));
        // 5.2 s later the wipe has gone both in and out. Scene 1 shows with the drawer closed and
        // no tray offered, and the bowl has moved to scene 1's target (3, -3). setup2 follows
        // within a second.
        Host.Advance(5.2f);
        Assert.True(m.waterWipe.GetBool("wipeIn") && m.waterWipe.GetBool("wipeOut"));
        Assert.True(m.sceneList[1].gameObject.activeSelf && !m.sceneList[0].gameObject.activeSelf && !m.choiceDrawer.IsOpen);
        Assert.True(trays.All(t => !t.activeSelf));
        Assert.Equal(m.sceneList[1].waterTargetPosition.position, m.waterDish.transform.position);
        Host.Advance(1f);
        Assert.Equal("setup2", m.vo.currentClipName);
        AssertNoErrors();
    }

    /// <summary>
    /// The bowl's target is 10, so a quarter is 2.5. Two drops stay under it and the hose prompt is
    /// expected after 15.1 s; three drops pass it and no prompt comes. The hose is moved to x -20
    /// first so only the poured drops count.
    /// </summary>
    [Theory]
    [InlineData(2, true)]
    [InlineData(3, false)]
    public void Learning_HosePromptOnlyWhileBowlUnderAQuarter(int drops, bool prompt)
    {
        var m = Learning();
        m.waterSource.transform.position = new Vector3(-20, 0, 0);
        Pour(m.waterDish, drops);
        Host.Advance(15.1f);
        Assert.Equal(prompt, m.vo.currentClipName == "prompt_hose");
    }

    [Fact]
    public void Explore_EightItemsOnePlaced_BucketsFill_Prompts_Reset()
    {
        var root = Root();
        var m = Add<WW_Explore_Manager>("Manager", root);
        m.vo = Vo(root, "intro", "move_prompt", "q_containers", "empty_prompt");
        (m.objectDrawer, m.del, m.delCallouts, m.trayReturnZoneSize) = (Drawer(root), Obj("Del", root), new GameObject[0], 0.5f);
        // Nine fence and tray groups share one drawer; each fence calls the manager on drag and
        // drop, and each tray's release adds its item to the scene.
        m.itemList = Enumerable.Range(0, 9).Select(i => new WW_Explore_Manager.FenceObjectGroup { fenceItem = Fence(root, i, m.OnFenceItemDrag, m.OnFenceItemDrop), trayItem = Tray(m.objectDrawer, i, m.AddItemToScene) }).ToList();
        // Two buckets, at x -5 and x 5, each full at 3 drops.
        m.bucketList = new List<Bucket> { Bowl(root, 3, -5), Bowl(root, 3, 5) };
        int fills = 0;
        // fills counts onFill events while still forwarding each one to OnBucketFilled.
        m.bucketList.ForEach(b => b.onFill.AddListener(() => { fills++; m.OnBucketFilled(); }));
        Start(m);
        int Placed() => m.itemList.Count(g => g.fenceItem.gameObject.activeSelf);
        // After start, one of the nine groups is already placed and seven trays show, so one group
        // is neither placed nor offered. After the reset the expected counts are zero and eight.
        Assert.Equal(1, Placed());
        Assert.Equal(7, m.itemList.Count(g => g.trayItem.activeSelf));
        Assert.Equal("intro", m.vo.currentClipName);
        // intro plays first, and move_prompt is expected 5.1 s later.
        Host.Advance(5.1f);
        Assert.Equal("move_prompt", m.vo.currentClipName);
        Host.Advance(1.5f);

        var group = m.itemList.First(g => g.trayItem.activeSelf);
        DragOut(group.trayItem, group.trayItem.transform.position.x, 140, 100);   // 40 px: a random spot, not the clamped pointer
        Vector2 p = group.fenceItem.transform.position;
        Assert.True(Placed() == 2 && Mathf.Abs(p.x) <= 4 && Mathf.Abs(p.y) <= 2 && p.y != -2);
        Pour(m.bucketList[0], 4);   // one past full: ignored
        // currentWaterLevel is a fraction of the target: three of three drops give 1, and the
        // fourth leaves it at 1 and raises no second fill. No VO plays after this first bucket.
        Assert.True(m.bucketList[0].isFull && m.bucketList[0].currentWaterLevel == 1 && fills == 1 && !m.vo.isPlaying);
        Assert.Equal(m.bucketList[0].waterArtFullPos, (Vector2)m.bucketList[0].waterFillArt.transform.localPosition);
        // Filling the second bucket as well brings empty_prompt, and q_containers follows 5.1 s
        // later.
        Pour(m.bucketList[1], 3);
        Assert.Equal("empty_prompt", m.vo.currentClipName);
        Host.Advance(5.1f);
        Assert.Equal("q_containers", m.vo.currentClipName);

        // ResetScene is expected to clear every placed fence, offer eight trays again, and empty
        // both buckets with their art back at local zero.
        m.ResetScene();
        Assert.Equal(0, Placed());
        Assert.Equal(8, m.itemList.Count(g => g.trayItem.activeSelf));
        Assert.All(m.bucketList, b => Assert.True(!b.isFull && b.currentWaterLevel == 0 && b.waterFillArt.transform.localPosition == Vector3.zero));
        AssertNoErrors();
    }

    static WW_UpClose_Manager Pool(int items)
    {
        var root = Root();
        var m = Add<WW_UpClose_Manager>("Manager", root);
        m.vo = Vo(root, "intro", "q_sink", "whistle_prompt", "q_float");
        m.objectDrawer = Drawer(root);
        var button = Add<RectTransform>("Whistle", root).gameObject;
        button.AddComponent<Image>();
        m.whistleButton = button.AddComponent<BigPressyButton>();
        m.whistleButton.buttonIcon = Add<RectTransform>("Icon", button.transform);
        (m.whistleSource, m.vanishSource) = (Add<AudioSource>("WhistleSound", root), Add<AudioSource>("VanishSound", root));
        m.whistleSource.clip = m.vanishSource.clip = SilentClip("sfx");
        // Del's clip holds the Whistle and Idol sequences; Whistle is expected while whistling.
        m.del = Gaf(root, "Whistle", "Idol");
        // Each item is an inactive body with a drag box of x -4 to 4 and y -3 to 3, linked back to
        // the manager. Only item 0 carries its own VO, q_float.
        m.itemList = Enumerable.Range(0, items).Select(i =>
        {
            var go = Obj("Item" + i, root, 0, 0, false);
            go.AddComponent<Rigidbody2D>();
            Draggable(go, -3, 3);
            var item = go.AddComponent<WaterwaysPoolItem>();
            item.manager = m;
            if (i == 0) { item.vo = m.vo; item.voClip = "q_float"; }
            return new WW_UpClose_Manager.PoolObjectGroup { poolItem = item, trayItem = Tray(m.objectDrawer, i, m.AddItemToScene) };
        }).ToList();
        return Start(m);
    }

    [Fact]
    public void Pool_ItemsAppear_QuestionWhenDeep_SinkAndWhistlePrompts_WhistlePopsAllBack_OnlyOnce()
    {
        var m = Pool(8);
        var items = m.itemList.Select(g => g.poolItem.transform).ToArray();
        Host.Advance(1.1f);
        // Item 0 dropped at (600, 400) keeps the pointer's world x but is expected at y 3, the top
        // of its drag box.
        DragOut(m.itemList[0].trayItem, 600, 400);
        Assert.Equal(new Vector2(World(600, 400).x, 3), (Vector2)items[0].position);
        Host.Advance(1.1f);
        // No question plays while item 0 just sits; giving it a downward speed of 4 brings q_float
        // within a second.
        Assert.False(m.vo.isPlaying);
        items[0].GetComponent<Rigidbody2D>().velocity = new Vector2(0, -4);   // sinking
        Host.Advance(1f);
        Assert.Equal("q_float", m.vo.currentClipName);
        Host.Advance(1.1f);

        // Items 1 to 6 go in one after another; once six items are in the pool (i == 5), q_sink is
        // expected.
        for (int i = 1; i < 7; i++)
        {
            DragOut(m.itemList[i].trayItem, 600, 130);   // below the bounds: at the top
            Assert.True(items[i].position.y == 3 && Mathf.Abs(items[i].position.x) <= 4);
            if (i == 5) Assert.Equal("q_sink", m.vo.currentClipName);
        }
        // After 10.1 s more, whistle_prompt plays.
        Host.Advance(10.1f);
        Assert.Equal("whistle_prompt", m.vo.currentClipName);

        m.BlowWhistle();
        Assert.True(m.whistleSource.isPlaying && m.del.getCurrentSequence().name == "Whistle");
        Host.Step();
        // Item 7 is added a frame after the first whistle and the whistle is blown again. 1.3 s
        // on, the vanish sound plays; 2 s later items 0 to 6 are back in their trays, every item
        // is at scale one, and item 7 remains.
        DragOut(m.itemList[7].trayItem, 600, 400);
        m.BlowWhistle();   // while cleaning: ignored, the late item stays
        Host.Advance(1.3f);
        Assert.True(m.vanishSource.isPlaying);
        Host.Advance(2f);
        Assert.All(m.itemList.Take(7), g => Assert.True(!g.poolItem.gameObject.activeSelf && g.trayItem.activeSelf));
        Assert.All(items, it => Assert.Equal(Vector3.one, it.localScale));
        Assert.True(items[7].gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void WaterSpawner_StopsAtItsCap_UntilADropIsTrackedOut()
    {
        // The hose is built inactive so that its cap of 3 and its 1-unit width are set before it
        // wakes.
        var hose = Obj("Hose", null, 0, 0, false);
        var spawner = hose.AddComponent<WaterSpawner>();
        (spawner.waterPrefab = Obj("Drop", null, 0, 0, false)).AddComponent<CircleCollider2D>();
        (spawner.spawnerWidth, spawner.maxSpawnedObjects) = (1, 3);
        hose.SetActive(true);
        // Live lists the objects of every CircleCollider2D found, which leaves out inactive
        // objects such as the prefab.
        GameObject[] Live() => UnityEngine.Object.FindObjectsOfType<CircleCollider2D>().Select(c => c.gameObject).ToArray();
        Host.Advance(0.5f);
        // After 0.5 s the count is expected to be 3 or 4 and to stay there for another 0.5 s, so
        // spawning has stopped at the cap.
        int capped = Live().Length;
        Host.Advance(0.5f);
        Assert.True(capped >= 3 && capped <= 4 && Live().Length == capped);
        var first = Live()[0];
        // Despawning one drop and reporting it with TrackDespawn is expected to let the spawner
        // reuse that same object within 0.2 s, restoring the count.
        SimplePool.Despawn(first);
        spawner.TrackDespawn();
        Host.Advance(0.2f);
        Assert.True(first.activeSelf && Live().Length == capped);
    }

    [Fact]
    public void FillableBuoyantObject_FillsUnderTheWaterLine_SinkSound_DrainsOut()
    {
        // The boat starts at y 1 with its one fill point 0.5 above it, over a water simulation at
        // the origin.
        var go = Obj("Boat", null, 0, 1);
        var body = go.AddComponent<Rigidbody2D>();
        go.AddComponent<PlayRandomSound>().clipList = new[] { SilentClip("sink") };
        var boat = go.AddComponent<FillableBuoyantObject>();
        boat.objectFillPoints = new List<GameObject> { Obj("Point", go.transform, 0, 0.5f) };
        boat.sim = Add<Water2D_Simulation>("Water");
        Host.Advance(0.5f);   // afloat: stays empty
        Assert.Equal(boat.emptyMass, body.mass);
        body.velocity = new Vector2(0, -2);   // settling as gravity would
        Host.Advance(0.3f);
        body.velocity = Vector2.zero;
        // Half of fillRate in, the mass is expected strictly between empty and filled, at least
        // 0.1 from each. The rest of fillRate plus 0.05 s reaches filledMass, and the sink sound
        // is playing.
        Host.Advance(boat.fillRate / 2);
        Assert.InRange(body.mass, boat.emptyMass + 0.1f, boat.filledMass - 0.1f);
        Host.Advance(boat.fillRate / 2 + 0.05f);
        Assert.Equal(boat.filledMass, body.mass);
        Assert.True(go.GetComponent<AudioSource>().isPlaying);
        // Put back at y 1, the boat is expected to drain to emptyMass within fillRate plus 0.05 s.
        body.position = new Vector2(0, 1);
        Host.Advance(boat.fillRate + 0.05f);
        Assert.Equal(boat.emptyMass, body.mass);
        AssertNoErrors();
    }

    [Fact]
    public void WaterPieces_PulleyAndButtonCountDrops_FenceCyclesOnTap_DiverMovesAndJumps()
    {
        var hook = Obj("Hook", null, 0, 4);
        var load = Add<LineRenderer>("Load", null, 3);
        var pulley = Add<PulleySystem>("Weight", null, -3);
        var line = pulley.gameObject.AddComponent<LineRenderer>();
        // Eleven points sit at y 0.1 × i. The first four become children of the weight and the
        // other seven of the load, so the weight's child 3 and the load's child 6 are each one's
        // last point.
        for (int i = 0; i < 11; i++) Obj("Point", i < 4 ? pulley.transform : load.transform, 0, 0.1f * i);
        (pulley.hook, pulley.liftedObject) = (hook, load.gameObject);
        var button = Add<WaterButton>("Button");
        button.obstacle = Obj("Gate");
        var fence = Add<TappableFenceObject>("Fence");
        fence.swappableObjectList = Enumerable.Range(0, 3).Select(i => Obj("Look" + i, fence.transform)).ToArray();
        var diver = Add<PlatformerCharacter2D>("Diver");
        diver.gameObject.AddComponent<Platformer2DUserControl>();
        Host.Step();

        // Each poured drop is expected to lower the weight by 0.015, so two drops give y -0.03,
        // and to tip the load further below zero rotation.
        Pour(pulley, 1);
        float tipped = load.transform.rotation.z;
        Pour(pulley, 1);
        Host.Step();
        Assert.Equal(-2 * 0.015f, pulley.transform.position.y, 4);
        Assert.True(load.transform.rotation.z < tipped && tipped < 0);
        // The weight's line runs from the hook to its last point, and the load's second line
        // position sits at its own last point.
        Assert.Equal(new[] { hook.transform.position, pulley.transform.GetChild(3).position }, new[] { line.GetPosition(0), line.GetPosition(1) });
        Assert.Equal(load.transform.GetChild(6).position, load.GetPosition(1));

        // 29 drops leave the gate up and the button unpushed. Five more, 34 in all, remove the
        // gate and flatten the button to zero height.
        Pour(button, 29);
        Assert.True(button.obstacle.activeSelf && !button.pushed);
        Pour(button, 5);
        Assert.True(!button.obstacle.activeSelf && button.transform.localScale.y == 0);

        // Each tap is expected to show the next of the three looks, wrapping from 2 back to 0,
        // with only one look active at a time.
        foreach (int shown in new[] { 0, 1, 2, 0 })
        {
            Assert.Equal(new[] { shown }, Enumerable.Range(0, 3).Where(i => fence.swappableObjectList[i].activeSelf));
            fence.SendMessage("OnMouseDown");
        }

        // Full right input for 0.5 s is expected to carry the diver about maxSpeed × 0.5, compared
        // with no decimals. Holding Space for one frame then gives an upward speed of exactly
        // jumpSpeed.
        Host.SetAxis("Horizontal", 1f);
        Host.Advance(0.5f);
        Assert.Equal(diver.maxSpeed * 0.5f, diver.transform.position.x, 0);
        Host.SetKey(KeyCode.Space, true);
        Host.Step();
        Host.SetKey(KeyCode.Space, false);
        Host.Advance(0.1f);
        Assert.True(diver.GetComponent<Rigidbody2D>().velocity.y == diver.jumpSpeed && diver.transform.position.y > 0);
        AssertNoErrors();
    }
}
