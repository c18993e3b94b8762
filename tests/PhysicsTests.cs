// Physics: forces, despawning, physics events, drawing in the world.
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// Each test builds its objects in code and runs simulated time through Host, then checks
/// positions, velocities, activity or event counts.
/// </summary>
public class PhysicsTests : GameTest
{
    /// <summary>
    /// Creates a dynamic circle body of radius r at (x, y) with a starting velocity.
    /// </summary>
    static Rigidbody2D Ball(float x, float y, float vx = 0f, float vy = 0f, float r = 0.25f)
    {
        var go = new GameObject("Ball");
        go.transform.position = new Vector3(x, y, 0f);
        var body = go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = r;
        body.velocity = new Vector2(vx, vy);
        return body;
    }

    static T Box<T>(float x, float y, float w, float h, bool trigger = false, int layer = 0) where T : Component
    {
        // The box is named after T, and T is added only if the box lacks it, so T = BoxCollider2D
        // or Transform returns the box's own component.
        var box = Make<BoxCollider2D>(typeof(T).Name);
        box.transform.position = new Vector3(x, y, 0f);
        (box.gameObject.layer, box.size, box.isTrigger) = (layer, new Vector2(w, h), trigger);
        return box.GetComponent<T>() ?? box.gameObject.AddComponent<T>();
    }

    static GameObject Prefab(params System.Type[] parts)
    {
        // The prefab starts inactive, so its components do not run until spawned copies are
        // activated.
        var prefab = new GameObject("Prefab");
        prefab.SetActive(false);
        foreach (var t in parts) prefab.AddComponent(t);
        return prefab;
    }

    [Fact]
    public void ForcesMoveBodiesAsTheirComponentsSay()
    {
        // A trigger zone around the origin accelerates bodies at rate 0.5 toward a target speed of
        // 2.
        var zone = Box<AccelerationZone>(0f, 0f, 100f, 100f, true);
        (zone.accelerationRate, zone.targetSpeed) = (0.5f, 2f);
        var heavy = Ball(0f, 0f);
        // The mass of 3 makes sure the zone reaches its target speed regardless of mass.
        heavy.mass = 3f;
        // The drag zone acts on +x only. The ball moving with the drag direction slows without
        // reversing, and its y stays 1. The ball moving against it keeps -2.
        var drag = Box<DirectionalDrag>(1000f, 0f, 100f, 100f, true);
        (drag.useX, drag.dragDirection, drag.dragCoefficientX) = (true, new Vector2(1f, 0f), 5f);
        var along = Ball(1000f, 10f, 2f, 1f);
        var against = Ball(1000f, -10f, -2f, 1f);
        var moved = Ball(2000f, 0f, 0f, 1f);
        // With x set, the ball's x velocity becomes 3 while its own y of 1 remains, and the 7 is
        // not applied.
        var cm = moved.gameObject.AddComponent<ConstantMovement>();
        (cm.x, cm.velocity) = (true, new Vector2(3f, 7f));
        var pad = Box<ImpulseOnCollision>(3000f, 0f, 2f, 1f);
        pad.impulseForce = 50f;
        // The ball's bottom (0.6 - 0.25) overlaps the pad's top at 0.5. It receives one impulse:
        // 50 · fixedDeltaTime / 2, which is 0.5 at a step of 0.02.
        var bounced = Ball(3000f, 0.6f);
        bounced.mass = 2f;
        var pinned = Ball(4001f, 2f, 3f, 0f);
        var fix = pinned.gameObject.AddComponent<FixInPlace>();
        var com = pinned.gameObject.AddComponent<CustomCenterOfMass>();
        // Only the x and y of this Vector3 end up as the 2D body's centre of mass.
        com.centerOfMass = new Vector3(0.5f, -1f, 0f);

        Host.Advance(1f);

        Assert.Equal(zone.targetSpeed, heavy.velocity.x, 4);
        Assert.InRange(along.velocity.x, 0.01f, 1.9f);
        Assert.Equal(1f, along.velocity.y);
        Assert.Equal(-2f, against.velocity.x);
        Assert.Equal(new Vector2(3f, 1f), moved.velocity);
        Assert.Equal(pad.impulseForce * Time.fixedDeltaTime / bounced.mass, bounced.velocity.y, 4);
        Assert.Equal(new Vector3(4001f, 2f, 0f), pinned.transform.position);
        Assert.Equal(Vector2.zero, pinned.velocity);
        Assert.Equal((Vector2)com.centerOfMass, pinned.centerOfMass);
        // After EnableMovement the ball moves again: 0.5 s at 3 units/s takes it from 4001 to
        // about 4002.5.
        fix.EnableMovement();
        pinned.velocity = new Vector2(3f, 0f);
        Host.Advance(0.5f);
        Assert.True(pinned.transform.position.x > 4002f);
        AssertNoErrors();
    }

    [Fact]
    public void SpeedLimitStartsAtItsVelocityCapsAndJostles()
    {
        var go = new GameObject("Limited");
        // The object stays inactive until the limits are set, so SpeedLimit sees them when it
        // activates and applies startVelocity at once.
        go.SetActive(false);
        var body = go.AddComponent<Rigidbody2D>();
        var limit = go.AddComponent<SpeedLimit>();
        (limit.startVelocity, limit.maxVelocity, limit.minVelocity) = (new Vector2(1f, 0f), 2f, 0.5f);
        go.SetActive(true);
        Assert.Equal(limit.startVelocity, body.velocity);

        body.velocity = new Vector2(10f, 0f);
        Host.Step(3);
        // A speed of 10 is scaled down to the cap of 2, keeping its direction.
        Assert.Equal(limit.maxVelocity, body.velocity.magnitude, 4);
        body.velocity = Vector2.zero;
        Host.Step(3);
        // From rest the body gets a small push with positive x and non-negative y that stays below
        // minVelocity.
        Assert.True(body.velocity.x > 0f && body.velocity.y >= 0f && body.velocity.magnitude < limit.minVelocity);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(5f, 8, true)]
    [InlineData(0.5f, 8, false)]
    [InlineData(5f, 9, false)]
    public void StickToSurfacePressesFastBodiesOntoGroundOnItsLayers(float speed, int groundLayer, bool pressed)
    {
        Box<BoxCollider2D>(0f, -2f, 50f, 1f, false, groundLayer);
        var body = Ball(0f, 0f, speed, 0f);
        var stick = body.gameObject.AddComponent<StickToSurface>();
        (stick.stickForce, stick.speedThreshold, stick.collisionLayers) = (1f, 1f, 1 << 8);
        Host.Step(3);
        Assert.Equal(pressed, body.velocity.y < 0f);
        AssertNoErrors();
    }

    [Fact]
    public void PoolReusesObjectsAutoDespawnedBelowTheirHeight()
    {
        var prefab = Prefab(typeof(Rigidbody2D), typeof(AutoDespawn));
        prefab.GetComponent<AutoDespawn>().despawnHeight = -5f;

        var first = SimplePool.Spawn(prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        Assert.True(first.activeSelf);
        first.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -20f);
        // Falling at 20 units/s for 0.5 s takes the object near y = -10, past -5. It is
        // deactivated, not destroyed.
        Host.Advance(0.5f);
        Assert.True(first != null && !first.activeSelf);
        var second = SimplePool.Spawn(prefab, new Vector3(3f, 1f, 0f), Quaternion.identity);
        // The next spawn reuses the same object, reactivates it and moves it to the requested
        // position.
        Assert.True(second == first && second.activeSelf);
        Assert.Equal(new Vector3(3f, 1f, 0f), second.transform.position);

        var loose = new GameObject("Loose");
        loose.transform.position = new Vector3(0f, -6f, 0f);
        // An object that did not come from the pool is destroyed instead, which Unity's null check
        // shows.
        loose.AddComponent<AutoDespawn>().despawnHeight = -5f;
        Host.Step();
        Assert.True(loose == null);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DespawnOnCollisionFiresBothEventsAndDespawnsTheOther(bool despawn)
    {
        var prefab = Prefab(typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(DespawnEvent));
        var floor = Box<DespawnOnCollision>(0f, 0f, 4f, 1f);
        // count[0] follows the floor's collision event and count[1] the drop's despawn event.
        var count = new int[2];
        floor.collisionEvent = Counted(count, 0);
        floor.despawn = despawn;

        // The drop starts overlapping the floor. Both events fire once in either case, and despawn
        // decides only whether the drop is deactivated.
        var drop = SimplePool.Spawn(prefab, new Vector3(0f, 0.6f, 0f), Quaternion.identity);
        drop.GetComponent<DespawnEvent>().despawnEvent = Counted(count, 1);
        Host.Advance(0.2f);

        Assert.Equal(new[] { 1, 1 }, count);
        Assert.Equal(!despawn, drop.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void OverlapDespawnDespawnsWhenMaxOverlapsCrowdIt()
    {
        var prefab = Prefab(typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(CircleCollider2D), typeof(DespawnEvent));
        prefab.GetComponent<Rigidbody2D>().isKinematic = true;
        // The second collider, with radius 1, is the wider one that picks up neighbours.
        prefab.GetComponents<CircleCollider2D>()[1].radius = 1f;
        var od = prefab.AddComponent<OverlapDespawn>();
        (od.maxOverlaps, od.checkInterval) = (2, 0.5f);
        od.collisionEvent = new UnityEvent();

        var obj = SimplePool.Spawn(prefab, Vector3.zero, Quaternion.identity);
        var count = new int[2];
        obj.GetComponent<OverlapDespawn>().collisionEvent = Counted(count, 0);
        obj.GetComponent<DespawnEvent>().despawnEvent = Counted(count, 1);
        // Only the neighbour overlaps, because the far collider is out of reach, so one overlap
        // keeps the object alive.
        Make<CircleCollider2D>("Neighbour").transform.position = new Vector3(1.2f, 0f, 0f);
        Make<CircleCollider2D>("Far").transform.position = new Vector3(5f, 0f, 0f);
        Host.Advance(1.1f);
        Assert.True(obj.activeSelf);

        // A second overlapping collider reaches maxOverlaps, and the next check despawns the
        // object, firing each event once.
        Make<BoxCollider2D>("Second").transform.position = new Vector3(-1.2f, 0f, 0f);
        Host.Advance(0.5f);
        Assert.False(obj.activeSelf);
        Assert.Equal(new[] { 1, 1 }, count);
        AssertNoErrors();
    }

    [Fact]
    public void CollisionEventsFireEnterStayExitWhileEnabled()
    {
        var target = Box<EventOnPhysicsCollision>(0f, 0f, 1f, 1f);
        var count = new int[3];
        target.enterEvent = Counted(count, 0);
        target.stayEvent = Counted(count, 1);
        target.exitEvent = Counted(count, 2);
        // The ball starts overlapping the top of the box.
        var ball = Ball(0f, 0.6f);
        int stays = 0;
        for (int i = 0; i < 2; i++)
        {
            Host.Advance(0.2f);
            // Teleporting the ball away ends the contact and fires exit. In the second pass
            // DisableEvents has run, so no count changes.
            ball.position = new Vector2(5f, 0f);
            Host.Advance(0.1f);
            if (i == 0) stays = count[1];
            Assert.Equal(new[] { 1, stays, 1 }, count);
            Assert.True(stays > 0);
            target.DisableEvents();
            ball.position = new Vector2(0f, 0.6f);
        }
        AssertNoErrors();
    }

    [Theory]
    [InlineData(true, 1, 1)]
    [InlineData(false, 2, 4)]
    public void TriggerEventsFireOncePerFrameWithLimitEvents(bool limit, int enters, int stays)
    {
        // Each Host.Step runs three fixed steps. Without limitEvents each ball gets 1 enter and 2
        // stays, giving 2 and 4; with it, every event fires at most once per step.
        Host.FrameTime = 3 * Time.fixedDeltaTime;
        var zone = Box<EventOnPhysicsTrigger>(0f, 0f, 4f, 4f, true);
        zone.limitEvents = limit;
        var count = new int[3];
        zone.enterEvent = Counted(count, 0);
        zone.stayEvent = Counted(count, 1);
        zone.exitEvent = Counted(count, 2);
        Ball(1f, 0f);
        Ball(-1f, 0f);

        Host.Step();

        Assert.Equal(new[] { enters, stays, 0 }, count);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(-0.5f, 0.9f, 1f, 1f, -5f)]
    [InlineData(0.5f, 0.9f, 1f, 1f, 5f)]
    [InlineData(0.5f, 0.9f, 1f, -1f, -5f)]
    [InlineData(0.5f, 0.9f, 0f, 1f, 5f)]
    public void DynamicObjectsTurnsFiveDegreesPerContactAndFlipsOnClick(float x, float y, float vx, float vy, float turn)
    {
        var wheel = new GameObject("Wheel");
        wheel.AddComponent<CircleCollider2D>().radius = 1f;
        wheel.AddComponent<DynamicObjects>();
        // Each row places the ball against the wheel at a different side or velocity, and the sign
        // of the 5-degree turn follows from that contact.
        Ball(x, y, vx, vy);

        Host.Advance(0.1f);
        // Maps the angle into -180..180. For example, 355 gives (535 % 360) - 180 = -5.
        Assert.Equal(turn, (wheel.transform.eulerAngles.z + 180f) % 360f - 180f, 3);

        // A mouse down mirrors the wheel by setting its x scale to -1.
        wheel.SendMessage("OnMouseDown");
        Assert.Equal(-1f, wheel.transform.localScale.x);
        AssertNoErrors();
    }

    [Fact]
    public void CreateFlowForceLaysSquareSegmentsPointingAlongTheDrag()
    {
        MainCamera();
        // The template sits far away, so its own effector never reaches the floater, and it is
        // excluded from the segment list.
        var template = Box<AreaEffector2D>(1000f, 1000f, 1f, 1f, true);
        template.forceMagnitude = 10f;
        Make<CreateFlowForce>().segmentTemplate = template.gameObject;
        // The tiny floater sits at the centre of the first segment.
        var floater = Ball(0.4f, 0.3f, 0f, 0f, 0.05f);
        Host.SetMouseButton(0, true);
        // Each pair of consecutive mouse points makes one segment centred between them and angled
        // by atan2(dy, dx). For example, (0,0) to (0.8,0.6) gives centre (0.40, 0.30) and 36.9°.
        foreach (var (x, y) in new[] { (0f, 0f), (0.8f, 0.6f), (1.8f, 0.6f), (2f, 0.6f) })
        {
            Host.MousePosition = At(x, y);
            Host.Step();
        }
        Host.SetMouseButton(0, false);
        Host.Step();

        var segments = Object.FindObjectsOfType<AreaEffector2D>().Where(e => e != template).OrderBy(e => e.transform.position.x)
            .Select(e => (e.transform.position.x, e.transform.position.y, e.GetComponent<BoxCollider2D>().size.x, e.GetComponent<BoxCollider2D>().size.y, e.forceAngle + 0f))
            .Select(v => $"{v.Item1:F2} {v.Item2:F2} {v.Item3:F2} {v.Item4:F2} {v.Item5:F1}");
        Assert.Equal(new[] { "0.40 0.30 0.80 0.80 36.9", "1.30 0.60 1.00 1.00 0.0", "1.90 0.60 0.20 0.20 0.0" }, segments);
        Host.Advance(0.1f);
        // The floater is pushed along the first segment's angle.
        Assert.Equal(36.87f, Mathf.Atan2(floater.velocity.y, floater.velocity.x) * Mathf.Rad2Deg, 1);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(1280, 720)]
    [InlineData(640, 360)]
    public void DrawTrenchClearsCollidersUnderTheBrushAndStampsTheStencil(int w, int h)
    {
        MainCamera();
        var material = new Material(Shader.Find("Trench")) { mainTexture = new Texture2D(w, h) };
        var (stencil, brush) = (new Texture2D(w, h), new Texture2D(4, 4));
        // The stencil starts all white and the brush is all black, so stamped pixels stand out.
        stencil.SetPixels(Enumerable.Repeat(Color.white, w * h).ToArray());
        brush.SetPixels(Enumerable.Repeat(Color.black, 16).ToArray());
        var ground = Make<BoxCollider>("Ground");
        ground.size = new Vector3(12.8f, 7.2f, 0.1f);
        ground.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
        // Cells at 0.5 on layer 11, at 0.5 on layer 12, and at 3 on layer 11. Only the first is
        // under the brush and in the mask 1 << 11.
        var cells = new[] { (0.5f, 11), (0.5f, 12), (3f, 11) }.Select(c => Box<Transform>(c.Item1, 0f, 0.2f, 0.2f, false, c.Item2).gameObject).ToArray();
        var trench = Make<DrawTrench>();
        (trench.layers, trench.drawMaterial, trench.stencil, trench.brush) = (1 << 11, material, stencil, brush);

        Host.MousePosition = At(0f, 0f);
        Host.SetMouseButton(0, true);
        Host.Step();

        Assert.Equal(new[] { false, true, true }, cells.Select(c => c.activeSelf));
        // Reads the _Stencil render texture back. It is black at the screen centre and still white
        // paintRadius pixels to the right.
        RenderTexture.active = (RenderTexture)material.GetTexture("_Stencil");
        var read = new Texture2D(w, h);
        read.ReadPixels(new Rect(0, 0, w, h), 0, 0);
        RenderTexture.active = null;
        Assert.Equal(Color.black, read.GetPixel(w / 2, h / 2));
        Assert.Equal(Color.white, read.GetPixel(w / 2 + (int)trench.paintRadius, h / 2));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(GenerateColliderGrid.GridType.CIRCLE_COLLIDER)]
    [InlineData(GenerateColliderGrid.GridType.BOX_COLLIDER)]
    [InlineData(GenerateColliderGrid.GridType.GAME_OBJECT)]
    public void GenerateColliderGridFillsItsArea(GenerateColliderGrid.GridType type)
    {
        var template = new GameObject("Cell");
        // The template sits far from the grid with a 0.3 box, so only its copies keep that size.
        template.transform.position = new Vector3(-50f, -50f, 0f);
        template.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        var grid = Make<GenerateColliderGrid>();
        grid.transform.position = new Vector3(10f, 20f, 0f);
        grid.type = type;
        grid.template = template;
        (grid.unitSize, grid.gridWidth, grid.gridHeight) = (1f, 3f, -2f);

        Host.Step();

        var cells = Object.FindObjectsOfType<Collider2D>().Where(c => c.gameObject.layer == grid.layer).ToArray();
        Assert.Equal(6, cells.Length);
        var spots = cells.Select(c => (c.transform.position.x, c.transform.position.y)).OrderBy(p => p).ToArray();
        Assert.Equal(new[] { (10f, 19f), (10f, 20f), (11f, 19f), (11f, 20f), (12f, 19f), (12f, 20f) }, spots);
        var size = cells[0].bounds.size;
        // Copies of the template keep the 0.3 box, while generated colliders take unitSize 1.
        Assert.Equal(type == GenerateColliderGrid.GridType.GAME_OBJECT ? 0.3f : 1f, size.x, 4);
        AssertNoErrors();
    }
}
