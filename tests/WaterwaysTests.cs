// Waterways (issue 13, jobs 30-33): the learning, explore and pool scenes and the water pieces.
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

public class WaterwaysTests : GameTest
{
    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // A scene is built under an inactive root and switched on at once, as a scene load wakes its objects.
    static Transform Root()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        var cam = Obj("Camera", root.transform).AddComponent<Camera>();
        cam.orthographic = true;
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return root.transform;
    }

    static Vector3 World(Vector2 screen) => Camera.main.ScreenToWorldPoint(screen);

    static VOManager Vo(Transform root, params string[] names)
    {
        var vo = Obj("VO", root).AddComponent<VOManager>();
        vo.clipList = names.Select(n => new VOManager.LocalizedClipSet { name = n, english = SilentClip(n), spanish = SilentClip(n) }).ToArray();
        return vo;
    }

    static T Clip<T>(Transform root, string name, params string[] sequences) where T : GAFMovieClip
    {
        var clip = Obj(name, root).AddComponent<T>();
        clip.asset = ScriptableObject.CreateInstance<GAFAnimationAsset>();
        clip.asset.sequences = sequences.Select(s => new GAFSequenceData(s, 0, 10)).ToList();
        return clip;
    }

    // The drawer band lies along the bottom 120 px of the screen.
    static UniversalUIDrawer Drawer(Transform root)
    {
        var d = Obj("Drawer", root).AddComponent<UniversalUIDrawer>();
        d.mainButtons = d.subButtons = new UniversalUIButton[0];
        d.mainItemDrawer = Obj("Panel", d.transform).AddComponent<RectTransform>();
        d.drawerContent = Obj("Content", d.transform).AddComponent<RectTransform>();
        d.drawerContent.sizeDelta = new Vector2(1024, 120);
        d.drawerContent.position = new Vector3(512, 60, 0);
        return d;
    }

    static DraggableUIDrawerItem Tray(UniversalUIDrawer d, int i)
    {
        var go = Obj("Tray" + i, d.drawerContent);
        go.AddComponent<RectTransform>().position = new Vector3(60 + 100 * i, 60, 0);
        return go.AddComponent<DraggableUIDrawerItem>();
    }

    static void DragOut(DraggableUIDrawerItem item, Vector2 to, float fromY = 60)
    {
        var from = new Vector2(item.transform.position.x, fromY);
        var e = new PointerEventData(null) { position = from };
        item.OnBeginDrag(e);
        e.position = to;
        e.delta = to - from;
        item.OnDrag(e);
        Host.MousePosition = to;
        item.OnEndDrag(e);
    }

    static TouchDrag Draggable(GameObject go, Vector2 bottomLeft, Vector2 topRight)
    {
        var drag = go.AddComponent<TouchDrag>();
        drag.useConstraints = true;
        drag.bottomLeft = bottomLeft;
        drag.topRight = topRight;
        return drag;
    }

    static WaterWallObject Fence(Transform root, int i, System.Action<WaterWallObject> onDrag, System.Action<WaterWallObject> onDrop)
    {
        var go = Obj("Fence" + i, root);
        go.SetActive(false);
        Obj("Art", go.transform).AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        var drag = Draggable(go, new Vector2(-2, -2), new Vector2(4, 2));
        go.AddComponent<ScootOverlappingObjects>().maxResultsToCheck = 4;
        var wall = go.AddComponent<WaterWallObject>();
        drag.dragEvent.AddListener(() => onDrag(wall));
        drag.releaseEvent.AddListener(() => onDrop(wall));
        return wall;
    }

    static Bucket Bowl(Transform parent, float target, float x = 0, float y = 0)
    {
        var b = Obj("Bowl", parent, x, y).AddComponent<Bucket>();
        var box = b.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(2, 1);
        b.waterTargetLevel = target;
        b.waterFillArt = Obj("Fill", b.transform, x, y);
        b.waterArtFullPos = new Vector2(0, 1);
        return b;
    }

    static void Pour(Component into, int drops)
    {
        var drop = new GameObject("Drop").AddComponent<CircleCollider2D>();
        for (int i = 0; i < drops; i++) into.SendMessage("OnTriggerEnter2D", drop);
    }

    static WW_Learning_Manager Learning()
    {
        var root = Root();
        var m = Obj("Manager", root).AddComponent<WW_Learning_Manager>();
        m.vo = Vo(root, "setup1", "setup2", "prompt_hose", "end1");
        m.endOfRoundVo = new[] { "end1" };
        m.music = Obj("Music", root).AddComponent<MusicManager>();
        m.music.baseTracks = new[] { SilentClip("music", 60) };
        m.music.overlayTracks = new MusicManager.OverlayAudio[0];
        m.choiceDrawer = Drawer(root);
        m.trayReturnZoneSize = 0.5f;
        m.sceneList = Enumerable.Range(0, 2).Select(i => Obj("Scene" + i, root).AddComponent<WaterwaysLearningScene>()).ToArray();
        m.itemList = new List<WW_Learning_Manager.FenceObjectGroup>();
        for (int i = 0; i < 2; i++)
        {
            var s = m.sceneList[i];
            s.setupVO = "setup" + (i + 1);
            s.waterTargetPosition = Obj("Target", s.transform, 2 + i, -3).transform;
            var tray = Tray(m.choiceDrawer, i);
            tray.onRelease.AddListener(() => m.AddItemToScene(tray.gameObject));
            m.itemList.Add(new WW_Learning_Manager.FenceObjectGroup { fenceItem = Fence(root, i, m.OnFenceItemDrag, w => m.OnFenceItemDrop(w)), trayItem = tray.gameObject });
        }
        m.sceneList[0].possibleObjects = m.itemList.Select(g => g.trayItem).ToArray();
        m.sceneList[1].possibleObjects = new GameObject[0];
        var drop = new GameObject("Drop");
        drop.SetActive(false);
        drop.AddComponent<CircleCollider2D>().radius = 0.1f;
        drop.AddComponent<ConstantForce2D>().force = new Vector2(0, -20);
        drop.AddComponent<AutoDespawn>();
        m.waterSource = Obj("Hose", root, 2, 0).AddComponent<WaterSpawner>();
        m.waterSource.waterPrefab = drop;
        m.waterSource.spawnerWidth = 1;
        m.waterDish = Bowl(root, 10);
        m.waterDish.onFill.AddListener(m.OnSceneSuccess);
        m.dog = Clip<GAFMovieClip>(root, "Dog", "Idle", "walk", "drink");
        m.dogStartPosition = new Vector2(-6, -3);
        m.dogOffsetFromBowl = new Vector2(-1.5f, 0);
        m.del = Obj("Del", root, -4, 3);
        m.delCallouts = new[] { Obj("Callout", root) };
        m.delSpray = Clip<GAFMovieClip>(root, "Spray", "wipe");
        m.waterWipe = Obj("Wipe", root).AddComponent<Animator>();
        root.gameObject.SetActive(true);
        Host.Step();
        return m;
    }

    [Fact]
    public void Learning_PlaceAndReturnChoices_FillBowl_DogDrinks_NextScene()
    {
        var m = Learning();
        var trays = m.itemList.Select(g => g.trayItem).ToArray();
        var fences = m.itemList.Select(g => g.fenceItem).ToArray();
        Assert.True(trays.All(t => t.activeSelf) && m.choiceDrawer.IsOpen);
        Assert.Equal("setup1", m.vo.currentClipName);

        DragOut(trays[0].GetComponent<DraggableUIDrawerItem>(), new Vector2(600, 400));
        Assert.False(trays[0].activeSelf);
        Assert.True(fences[0].gameObject.activeSelf);
        Assert.Equal((Vector2)World(new Vector2(600, 400)), (Vector2)fences[0].transform.position);
        DragOut(trays[1].GetComponent<DraggableUIDrawerItem>(), new Vector2(160, 140), 100);   // 40 px: a random spot
        Vector2 p = fences[1].transform.position;
        Assert.True(p.x >= -2 && p.x <= 4 && p.y >= -2 && p.y <= 2 && p != new Vector2(-2, -2));

        Host.Step();
        var drag = fences[0].DragScript;
        drag.OnPointerDown(null);
        Host.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, -2, 0));
        Host.Step();
        Assert.All(fences[0].GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(0.5f, s.color.a));
        drag.OnPointerUp(null);
        Assert.False(fences[0].gameObject.activeSelf);
        Assert.True(trays[0].activeSelf);

        Host.Advance(2f);
        Assert.True(m.waterDish.isFull);
        Assert.Equal("walk", m.dog.getCurrentSequence().name);
        Assert.False(m.waterSource.activated);
        Host.Advance(4f);
        Assert.Equal("drink", m.dog.getCurrentSequence().name);
        Assert.Equal(m.waterDish.transform.position.x + m.dogOffsetFromBowl.x, m.dog.transform.position.x, 3);
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "screenshot_*_correct.png"));
        Host.Advance(5.5f);
        Assert.True(m.waterWipe.GetBool("wipeIn") && m.waterWipe.GetBool("wipeOut"));
        Assert.True(m.sceneList[1].gameObject.activeSelf && !m.sceneList[0].gameObject.activeSelf);
        Assert.False(m.choiceDrawer.IsOpen);
        Assert.True(trays.All(t => !t.activeSelf) && fences.All(f => !f.gameObject.activeSelf));
        Assert.Equal(m.sceneList[1].waterTargetPosition.position, m.waterDish.transform.position);
        Host.Advance(1f);
        Assert.Equal("setup2", m.vo.currentClipName);
        AssertNoErrors();
    }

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

    static WW_Explore_Manager Explore()
    {
        var root = Root();
        var m = Obj("Manager", root).AddComponent<WW_Explore_Manager>();
        m.vo = Vo(root, "intro", "move_prompt", "q_containers", "empty_prompt");
        m.objectDrawer = Drawer(root);
        m.del = Obj("Del", root);
        m.delCallouts = new GameObject[0];
        m.trayReturnZoneSize = 0.5f;
        m.itemList = new List<WW_Explore_Manager.FenceObjectGroup>();
        for (int i = 0; i < 9; i++)
        {
            var tray = Tray(m.objectDrawer, i);
            tray.gameObject.SetActive(false);
            tray.onRelease.AddListener(() => m.AddItemToScene(tray.gameObject));
            m.itemList.Add(new WW_Explore_Manager.FenceObjectGroup { fenceItem = Fence(root, i, m.OnFenceItemDrag, m.OnFenceItemDrop), trayItem = tray.gameObject });
        }
        m.bucketList = new List<Bucket> { Bowl(root, 3, -5), Bowl(root, 3, 5) };
        m.bucketList.ForEach(b => b.onFill.AddListener(m.OnBucketFilled));
        root.gameObject.SetActive(true);
        Host.Step();
        return m;
    }

    [Fact]
    public void Explore_EightItemsOnePlaced_BucketsFill_Prompts_Reset()
    {
        var m = Explore();
        int Placed() => m.itemList.Count(g => g.fenceItem.gameObject.activeSelf);
        Assert.Equal(1, Placed());
        Assert.Equal(7, m.itemList.Count(g => g.trayItem.activeSelf));
        Assert.Equal("intro", m.vo.currentClipName);
        Host.Advance(5.1f);
        Assert.Equal("move_prompt", m.vo.currentClipName);
        Host.Advance(1.5f);

        var tray = m.itemList.First(g => g.trayItem.activeSelf);
        DragOut(tray.trayItem.GetComponent<DraggableUIDrawerItem>(), new Vector2(600, 400));
        Assert.Equal(2, Placed());
        Pour(m.bucketList[0], 3);
        Assert.True(m.bucketList[0].isFull);
        Assert.Null(m.vo.currentClipName);
        Pour(m.bucketList[1], 3);
        Assert.Equal("empty_prompt", m.vo.currentClipName);
        Host.Advance(5.1f);
        Assert.Equal("q_containers", m.vo.currentClipName);

        m.ResetScene();
        Assert.Equal(0, Placed());
        Assert.Equal(8, m.itemList.Count(g => g.trayItem.activeSelf));
        Assert.All(m.bucketList, b => Assert.True(!b.isFull && b.currentWaterLevel == 0));
        AssertNoErrors();
    }

    static WW_UpClose_Manager Pool(int items)
    {
        var root = Root();
        var m = Obj("Manager", root).AddComponent<WW_UpClose_Manager>();
        m.vo = Vo(root, "intro", "q_sink", "whistle_prompt", "q_float");
        m.objectDrawer = Drawer(root);
        var button = Obj("Whistle", root);
        button.AddComponent<RectTransform>();
        button.AddComponent<Image>();
        m.whistleButton = button.AddComponent<BigPressyButton>();
        m.whistleButton.buttonIcon = Obj("Icon", button.transform).AddComponent<RectTransform>();
        m.whistleSource = Obj("WhistleSound", root).AddComponent<AudioSource>();
        m.vanishSource = Obj("VanishSound", root).AddComponent<AudioSource>();
        m.whistleSource.clip = m.vanishSource.clip = SilentClip("sfx");
        m.del = Clip<GAFMovieClip>(root, "Lifeguard", "Whistle", "Idol");
        m.itemList = new List<WW_UpClose_Manager.PoolObjectGroup>();
        for (int i = 0; i < items; i++)
        {
            var tray = Tray(m.objectDrawer, i);
            tray.onRelease.AddListener(() => m.AddItemToScene(tray.gameObject));
            var go = Obj("Item" + i, root);
            go.SetActive(false);
            go.AddComponent<Rigidbody2D>();
            Draggable(go, new Vector2(-4, -3), new Vector2(4, 3));
            var item = go.AddComponent<WaterwaysPoolItem>();
            item.manager = m;
            if (i == 0) { item.vo = m.vo; item.voClip = "q_float"; }
            m.itemList.Add(new WW_UpClose_Manager.PoolObjectGroup { poolItem = item, trayItem = tray.gameObject });
        }
        root.gameObject.SetActive(true);
        Host.Step();
        return m;
    }

    [Fact]
    public void Pool_ItemsAppear_QuestionWhenDeep_SinkAndWhistlePrompts_WhistlePopsAllBack()
    {
        var m = Pool(7);
        var items = m.itemList.Select(g => g.poolItem).ToArray();
        Host.Advance(1.1f);
        DragOut(m.itemList[0].trayItem.GetComponent<DraggableUIDrawerItem>(), new Vector2(600, 400));
        Assert.Equal(new Vector2(World(new Vector2(600, 400)).x, 3), (Vector2)items[0].transform.position);
        Host.Advance(1.1f);
        Assert.Null(m.vo.currentClipName);
        items[0].GetComponent<Rigidbody2D>().velocity = new Vector2(0, -4);   // sinking
        Host.Advance(1f);
        Assert.Equal("q_float", m.vo.currentClipName);
        Host.Advance(1.1f);

        for (int i = 1; i < 7; i++)
        {
            DragOut(m.itemList[i].trayItem.GetComponent<DraggableUIDrawerItem>(), new Vector2(600, 130));   // low pointer: at the top
            Vector2 p = items[i].transform.position;
            Assert.True(p.y == 3 && p.x >= -4 && p.x <= 4, p.ToString() + " " + items[i].gameObject.activeSelf);
            if (i == 5) Assert.Equal("q_sink", m.vo.currentClipName);
        }
        Host.Advance(10.1f);
        Assert.Equal("whistle_prompt", m.vo.currentClipName);

        m.BlowWhistle();
        Assert.True(m.whistleSource.isPlaying);
        Assert.Equal("Whistle", m.del.getCurrentSequence().name);
        Host.Advance(1.3f);
        Assert.True(m.vanishSource.isPlaying);
        Host.Advance(2f);
        Assert.All(items, it => Assert.False(it.gameObject.activeSelf));
        Assert.All(m.itemList, g => Assert.True(g.trayItem.activeSelf));
        Assert.All(items, it => Assert.Equal(Vector3.one, it.transform.localScale));
        AssertNoErrors();
    }

    [Fact]
    public void Pool_SecondWhistleWhileCleaningDoesNothing()
    {
        var m = Pool(2);
        var items = m.itemList.Select(g => g.poolItem).ToArray();
        DragOut(m.itemList[0].trayItem.GetComponent<DraggableUIDrawerItem>(), new Vector2(600, 400));
        m.BlowWhistle();
        Host.Advance(0.1f);
        DragOut(m.itemList[1].trayItem.GetComponent<DraggableUIDrawerItem>(), new Vector2(600, 400));
        m.BlowWhistle();
        Host.Advance(3f);
        Assert.False(items[0].gameObject.activeSelf);
        Assert.True(items[1].gameObject.activeSelf);
        m.BlowWhistle();
        Host.Advance(3f);
        Assert.False(items[1].gameObject.activeSelf);
    }

    [Fact]
    public void Bucket_FillsByFraction_FiresOnFillOnce_ResetEmpties()
    {
        var b = Bowl(null, 4);
        int fills = 0, resets = 0;
        b.onFill.AddListener(() => fills++);
        b.onReset.AddListener(() => resets++);
        Host.Step();
        Pour(b, 2);
        Assert.Equal(0.5f, b.currentWaterLevel);
        Assert.Equal(Vector2.Lerp(b.waterArtEmptyPos, b.waterArtFullPos, 0.5f), (Vector2)b.waterFillArt.transform.localPosition);
        Pour(b, 5);
        Assert.Equal(1, fills);
        Assert.Equal(1f, b.currentWaterLevel);
        b.ResetWaterLevel();
        Assert.Equal(2, resets);
        Assert.True(!b.isFull && b.currentWaterLevel == 0);
        Assert.Equal(b.waterArtEmptyPos, (Vector2)b.waterFillArt.transform.localPosition);
    }

    [Fact]
    public void WaterSpawner_StopsAtItsCap_UntilDropsAreTrackedOut()
    {
        var drop = new GameObject("Drop");
        drop.SetActive(false);
        drop.AddComponent<CircleCollider2D>();
        var hose = new GameObject("Hose");
        hose.SetActive(false);
        var spawner = hose.AddComponent<WaterSpawner>();
        spawner.waterPrefab = drop;
        spawner.spawnerWidth = 1;
        spawner.maxSpawnedObjects = 3;
        hose.SetActive(true);
        int Live() => Object.FindObjectsOfType<CircleCollider2D>().Length;
        Host.Advance(1f);
        int capped = Live();
        Assert.InRange(capped, spawner.maxSpawnedObjects, spawner.maxSpawnedObjects + 1);
        Host.Advance(1f);
        Assert.Equal(capped, Live());
        var first = Object.FindObjectsOfType<CircleCollider2D>()[0].gameObject;
        SimplePool.Despawn(first);
        spawner.TrackDespawn();
        Host.Advance(0.2f);
        Assert.Equal(capped, Live());
        Assert.True(first.activeSelf);
    }

    [Fact]
    public void FillableBuoyantObject_FillsUnderTheWaterLine_SinkSound_DrainsOut()
    {
        var sim = Obj("Water", null).AddComponent<Water2D_Simulation>();
        var go = Obj("Boat", null, 0, 1);
        var body = go.AddComponent<Rigidbody2D>();
        var sink = go.AddComponent<PlayRandomSound>();
        sink.clipList = new[] { SilentClip("sink") };
        var boat = go.AddComponent<FillableBuoyantObject>();
        boat.objectFillPoints = new List<GameObject> { Obj("Point", go.transform, 0, 0.5f) };
        boat.sim = sim;
        Host.Advance(0.5f);
        Assert.Equal(boat.emptyMass, body.mass);
        body.velocity = new Vector2(0, -2);   // settling as gravity would
        Host.Advance(0.3f);
        body.velocity = Vector2.zero;
        Host.Advance(boat.fillRate / 2);
        Assert.InRange(body.mass, boat.emptyMass + 0.1f, boat.filledMass - 0.1f);
        Host.Advance(boat.fillRate / 2 + 0.05f);
        Assert.Equal(boat.filledMass, body.mass);
        Assert.True(go.GetComponent<AudioSource>().isPlaying);
        body.position = new Vector2(0, 1);
        Host.Advance(boat.fillRate + 0.05f);
        Assert.Equal(boat.emptyMass, body.mass);
        AssertNoErrors();
    }

    [Fact]
    public void ScootOverlappingObjects_PushesOverlappingItemsApartWithinBounds()
    {
        var items = Enumerable.Range(0, 3).Select(i =>
        {
            var go = Obj("Item" + i, null, 0.1f * i, 0);
            go.AddComponent<BoxCollider2D>();
            var s = go.AddComponent<ScootOverlappingObjects>();
            s.maxResultsToCheck = 4;
            s.useConstraints = true;
            s.bottomLeft = new Vector2(-3, -1);
            s.topRight = new Vector2(3, 1);
            return s;
        }).ToArray();
        Host.Step();
        items[0].TriggerNewOverlapCheck();
        Host.Advance(2f);
        var boxes = items.Select(s => s.GetComponent<Collider2D>()).ToArray();
        Assert.False(boxes[0].IsTouching(boxes[1]) || boxes[0].IsTouching(boxes[2]) || boxes[1].IsTouching(boxes[2]));
        Assert.All(items, s => Assert.True(Mathf.Abs(s.transform.position.x) <= 3 && Mathf.Abs(s.transform.position.y) <= 1));
        AssertNoErrors();
    }

    [Fact]
    public void PulleySystem_LowersWeightAndTipsLoadPerDrop_DrawsBothLines()
    {
        var hook = Obj("Hook", null, 0, 4);
        var load = Obj("Load", null, 3, 0);
        var loadLine = load.AddComponent<LineRenderer>();
        for (int i = 0; i < 7; i++) Obj("Point" + i, load.transform, 3, 0.1f * i);
        var weight = Obj("Weight", null, -3, 0);
        var line = weight.AddComponent<LineRenderer>();
        for (int i = 0; i < 4; i++) Obj("Point" + i, weight.transform, -3, 0.2f * i);
        var pulley = weight.AddComponent<PulleySystem>();
        pulley.hook = hook;
        pulley.liftedObject = load;
        Host.Step();
        Pour(pulley, 1);
        float tipped = load.transform.rotation.z;
        Pour(pulley, 1);
        Host.Step();
        Assert.Equal(-0.03f, weight.transform.position.y, 4);
        Assert.True(load.transform.rotation.z < tipped && tipped < 0);
        Assert.Equal(hook.transform.position, line.GetPosition(0));
        Assert.Equal(weight.transform.GetChild(3).position, line.GetPosition(1));
        Assert.Equal(load.transform.GetChild(6).position, loadLine.GetPosition(1));
        Assert.Equal(Color.black, loadLine.material.color);
        AssertNoErrors();
    }

    [Fact]
    public void WaterButton_PressedAndObstacleGoneAfterThirtyDrops()
    {
        var button = Obj("Button", null).AddComponent<WaterButton>();
        button.obstacle = Obj("Gate", null);
        Host.Step();
        Pour(button, 29);
        Assert.True(button.obstacle.activeSelf && !button.pushed);
        Pour(button, 5);
        Assert.False(button.obstacle.activeSelf);
        Assert.Equal(0f, button.transform.localScale.y);
    }

    [Fact]
    public void TappableFenceObject_CyclesItsObjectsOnTap()
    {
        var fence = Obj("Fence", null).AddComponent<TappableFenceObject>();
        fence.swappableObjectList = Enumerable.Range(0, 3).Select(i => Obj("Look" + i, fence.transform)).ToArray();
        Host.Step();
        foreach (int shown in new[] { 0, 1, 2, 0 })
        {
            Assert.Equal(new[] { shown }, Enumerable.Range(0, 3).Where(i => fence.swappableObjectList[i].activeSelf));
            fence.SendMessage("OnMouseDown");
        }
    }

    [Fact]
    public void Platformer2DUserControl_MovesWithTheAxis_JumpsOnSpace()
    {
        var control = Obj("Diver", null).AddComponent<Platformer2DUserControl>();
        var character = control.GetComponent<PlatformerCharacter2D>();
        Host.SetAxis("Horizontal", 1f);
        Host.Advance(0.5f);
        Assert.Equal(character.maxSpeed * 0.5f, control.transform.position.x, 0);
        Host.SetKey(KeyCode.Space, true);
        Host.Step();
        Host.SetKey(KeyCode.Space, false);
        Host.Advance(0.1f);
        Assert.Equal(character.jumpSpeed, control.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(control.transform.position.y > 0);
    }
}
