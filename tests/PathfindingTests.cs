/*
 * Exercises path search, node reservation, unit and vehicle movement, area bookkeeping and a
 * road-graph navigator on a small scene built in the constructor. The constructor registers the
 * scene with two grid graphs and a wall, loads it and advances one frame. Each test then reaches
 * the PathFindingSystem through the active state-object holder. Host.Step advances frames, and
 * movement tests step until a completion callback sets a flag or a frame cap runs out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fragment;
using Fragment.Pathfinding;
using Pathfinding;
using UnityEngine;
using Xunit;

public class PathfindingTests
{
    /// <summary>
    /// Path user whose reservation action defaults to SetTag; ReserveNodes writes the tag it hands
    /// out into ReservedNodeTag, as the tag assertions below read back.
    /// </summary>
    class User : IPathUser
    {
        public ReserveAction ReserveAction { get; set; } = ReserveAction.SetTag;
        public int ReservedNodeTag { get; set; }
        /// <summary>
        /// The default passable tags plus the bit for this user's own tag. With ReservedNodeTag 10
        /// the extra bit is 1 &lt;&lt; 10 = 1024, so nodes this user tagged stay walkable for it
        /// while other users see them blocked.
        /// </summary>
        public int TraversableTags { get { return AstarPathFinder.DefaultPassableTags | 1 << ReservedNodeTag; } }
    }

    /// <summary>
    /// Connection between two areas whose accessibility is just the Open flag. GetAnotherArea
    /// returns B for A and A for anything else, including an area that is on neither end.
    /// </summary>
    class Connection : IAreaConnection
    {
        public IArea A, B;
        public bool Open;
        public bool HasArea(IArea area) { return area == A || area == B; }
        public IArea GetAnotherArea(IArea area) { return area == A ? B : A; }
        public bool IsAccessible() { return Open; }
    }

    public PathfindingTests()
    {
        // xUnit builds a new instance of the class for every test, so this reset and the scene
        // setup below run once per test.
        TestWorld.Reset();
        // A human grid (node size 1) and a vehicle grid (node size 2) over x and z from -10 to 10;
        // a wall along z = 0 from x = -10 to 6 leaves a gap from x = 7.
        Host.RegisterScene("Test mission", () =>
        {
            // The GraphId values 0 and 1 given to the holder below index into this array, so the
            // order of the two grids matters.
            new GameObject("A*").AddComponent<AstarPath>().graphs = new NavGraph[] {
                new GridGraph { width = 21, depth = 21, nodeSize = 1 }, new GridGraph { width = 11, depth = 11, nodeSize = 2 } };
            var wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("Wall") }.AddComponent<Collider>();
            // A centre x of -2 and a width of 17 cover x from -10.5 to 6.5. Human nodes up to x =
            // 6 are blocked and x = 7 onward stays open, and a depth of 1 covers only the z = 0
            // row.
            wall.transform.position = new Vector3(-2, 1, 0);
            wall.size = new Vector3(17, 2, 1);
            var mission = new GameObject("Mission");
            // A component added to an inactive object has its Awake deferred until
            // SetActive(true), so GraphTypes is already filled in when the holder wakes.
            mission.SetActive(false);
            mission.AddComponent<MissionStateObjectHolder>().GraphTypes = new[] {
                new GraphTypeHolder { GraphType = PathfinderType.Human, GraphId = 0 },
                new GraphTypeHolder { GraphType = PathfinderType.Vehicle, GraphId = 1 } };
            mission.SetActive(true);
        });
        Host.LoadScene("Test mission");
        Host.Step();
    }

    /// <summary>
    /// Looked up again on every access, so after a scene reload it resolves against whichever
    /// holder is active at that point.
    /// </summary>
    static PathFindingSystem Paths { get { return StateObjectHolder.GetActiveStateObjectHolder().GetManager<PathFindingSystem>(); } }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Treats two vectors as equal when they lie within 0.001 of each other, for positions
        // built up from per-frame float steps.
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    /// <summary>
    /// Checks done() before each frame and stops early once it holds. Running out of frames does
    /// not fail, so callers assert the flag afterwards.
    /// </summary>
    static void StepUntil(System.Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++)
            Host.Step();
    }

    [Fact]
    public void PathsGoRoundTheWall()
    {
        Vector3[] path = null, second = null;
        // No frame is stepped before path and second are read, so these assertions rely on each
        // callback having run before GetPath returns.
        Paths.GetPath(new Vector3(0, 0, -5), new Vector3(0, 0, 5), p => path = p, PathfinderType.Human);
        Paths.GetPath(new Vector3(-8, 0, -8), new Vector3(-8, 0, 8), p => second = p, PathfinderType.Vehicle);

        Assert.Equal(new Vector3(0, 0, -5), path[0]);
        Assert.Equal(new Vector3(0, 0, 5), path.Last());
        Assert.All(path, p => Assert.True(Paths.IsClosestNodeWalkable(p, new User(), PathfinderType.Human)));
        // Going from z = -5 to z = 5, the human path must cross the wall row at x of 7 or more,
        // the first open column.
        Assert.Contains(path, p => p.z == 0 && p.x >= 7);
        Assert.Equal(new Vector3(-8, 0, 8), second.Last());
        // Vehicle nodes sit 2 units apart at even coordinates, so the first vehicle column past
        // the wall's edge at 6.5 is x = 8.
        Assert.Contains(second, p => p.z == 0 && p.x >= 8);
        // The point (3.3, 0.5, 4.6) snaps to the nearest node (3, 0, 5): x and z round to the
        // nearest unit and y drops to the grid plane.
        Assert.Equal(new Vector3(3, 0, 5), Paths.GetClosestNodePosition(new Vector3(3.3f, 0.5f, 4.6f)));
        Assert.Equal(1f, Paths.GetNodeWidth(PathfinderType.Human));
        Assert.Equal(2f, Paths.GetNodeWidth(PathfinderType.Vehicle));
    }

    [Fact]
    public void ReservedNodesAreSkippedUntilReleased()
    {
        User a = new User(), b = new User(), c = new User { ReserveAction = ReserveAction.OnlySetReserver };
        var box = new GameObject("Box").transform;
        box.position = new Vector3(0, 0, -1);
        var p = box.position;

        // A 0.4 by 2.4 footprint covers one column and three rows of unit-sized human nodes, hence
        // the three nodes asserted next.
        INode[] nodes = Paths.ReserveNodes(new Bounds(Vector3.zero, new Vector3(0.4f, 0, 2.4f)), box, a, PathfinderType.Human);
        Paths.ReserveNodes(new Bounds(Vector3.zero, Vector3.zero), box, b, PathfinderType.Vehicle);
        Paths.ReserveNodes(new Bounds(Vector3.zero, Vector3.zero), box, c, PathfinderType.Vehicle);

        Assert.Equal(3, nodes.Length);
        Assert.All(nodes, node => Assert.True(node.IsReservedBy(a)));
        // a and b get 10 and 11 in the order they reserved. c, which only sets the reserver, keeps
        // the default of 0.
        Assert.Equal(new[] { 10, 11, 0 }, new[] { a.ReservedNodeTag, b.ReservedNodeTag, c.ReservedNodeTag });
        Assert.True(Paths.IsClosestNodeReserved(p, b, PathfinderType.Human));
        // Reservation is judged per user: the reserver itself sees its node as neither reserved
        // nor blocked.
        Assert.False(Paths.IsClosestNodeReserved(p, a, PathfinderType.Human));
        Assert.False(Paths.IsClosestNodeWalkable(p, b, PathfinderType.Human));
        Assert.True(Paths.IsClosestNodeWalkable(p, a, PathfinderType.Human));
        // The nodes over the wall at z = 0 are free but in no area, so the search passes them too.
        Assert.Equal(new Vector3(1, 0, -1), Paths.GetClosestFreeNode(p, b, PathfinderType.Human).Position);
        // For a, its own reserved node counts as free, so the closest free node is p itself.
        Assert.Equal(p, Paths.GetClosestFreeNode(p, a, PathfinderType.Human).Position);

        Paths.ReleaseNodes(nodes, a);
        // After the release b can walk the node again, and a's new reservation gets tag 10 back.
        Paths.ReserveNodes(new Bounds(Vector3.zero, Vector3.zero), box, a, PathfinderType.Vehicle);

        Assert.False(Paths.IsClosestNodeReserved(p, b, PathfinderType.Human));
        Assert.True(Paths.IsClosestNodeWalkable(p, b, PathfinderType.Human));
        Assert.Equal(10, a.ReservedNodeTag);

        // Users that are gone hand their tags on, so tags stay within the 32 a node holds.
        for (int i = 0; i < 30; i++)
        {
            var truck = new GameObject("Truck").AddComponent<AstarVehicleMover>();
            Paths.ReserveNodes(new Bounds(Vector3.zero, Vector3.zero), box, truck, PathfinderType.Vehicle);
            // Each round gets 12 because a and b still hold 10 and 11 and each destroyed truck's
            // tag goes to the next truck.
            Assert.Equal(12, truck.ReservedNodeTag);
            // DestroyImmediate removes the truck at once, where Destroy would wait for the end of
            // the frame, so the next reservation already sees the tag as free.
            UnityEngine.Object.DestroyImmediate(truck.gameObject);
        }
    }

    [Fact]
    public void StaffWalkToTheirTarget()
    {
        var messages = new List<UnitSpeedChangedMessage>();
        // Collects every speed change published while the unit walks. The subscription is disposed
        // before the assertions so later messages cannot change the list.
        var subscription = AppManager.EventAggregator.Subscribe<UnitSpeedChangedMessage>(messages.Add);
        var unit = (StaffMediator)StateObjectHolder.GetActiveStateObjectHolder().GetMediator(new Firefighter(StaffContainer.Instance.AllStaff[0]));
        var exit = new GameObject("Exit").transform;
        exit.position = new Vector3(-6, 0, -6);
        unit.ExitVehicle(exit);
        var staff = unit.CurrentView.gameObject;
        AstarUnitMover mover = unit.CurrentView.Mover;
        Host.Step();
        // One frame after leaving the vehicle at (-6, 0, -6), the staff's mover holds the node it
        // stands on.
        Assert.True(Paths.GetClosestNode(staff.transform.position, PathfinderType.Human).IsReservedBy(mover));

        bool reached = false;
        var target = new Vector3(-2, 0, -2);
        mover.MoveTo(target, () => reached = true);
        StepUntil(() => reached, 300);
        subscription.Dispose();

        Assert.True(reached);
        Assert.False(mover.IsMoving);
        Assert.Equal(target, staff.transform.position);
        // The walk runs from (-6, -6) to (-2, -2), a direction of (4, 0, 4), so at the end the
        // unit faces about (1, 0, 1).
        Assert.True(Vector3.Dot(staff.transform.forward, new Vector3(1, 0, 1).normalized) > 0.95f);
        var speeds = messages.Where(m => m.MovingUnit == unit).Select(m => m.Speed).ToList();
        Assert.Equal(mover.Speed, speeds.Max(), 3);
        // The second-to-last message shows the unit slowing below 1 before the final message
        // reports 0 on arrival.
        Assert.True(speeds[speeds.Count - 2] < 1f);
        Assert.Equal(0f, speeds.Last());
        Assert.True(Paths.GetClosestNode(target, PathfinderType.Human).IsReservedBy(mover));
        // Arriving moves the reservation: the target node is held and the start node is released.
        Assert.False(Paths.GetClosestNode(new Vector3(-6, 0, -6), PathfinderType.Human).IsReserved);
    }

    [Fact]
    public void VehiclesDriveToTheirTarget()
    {
        var truck = new GameObject("Fire engine");
        truck.transform.position = new Vector3(-8, 0, -8);
        var mover = truck.AddComponent<AstarVehicleMover>();
        mover.Speed = 4;
        mover.Acceleration = 2;
        mover.TurningSpeed = 5;
        Host.Step();

        bool reached = false;
        var speeds = new List<float>();
        var target = new Vector3(-8, 0, 8);
        mover.MoveTo(target, () => reached = true);
        for (int i = 0; i < 1000 && !reached; i++)
        {
            speeds.Add(mover.CurrentSpeed);
            Host.Step();
        }

        Assert.True(reached);
        Assert.Equal(target, truck.transform.position);
        // 2f / 30 is the acceleration of 2 times a frame time of 1/30, so the first sampled speed
        // already includes one frame's gain.
        Assert.Equal(2f / 30, speeds[0], 3);
        // Top speed is 4, but the truck may brake for the turns before reaching it, so any peak
        // from 3.5 up is accepted.
        Assert.InRange(speeds.Max(), 3.5f, 4.001f);
        Assert.True(Vector3.Dot(truck.transform.forward, Vector3.left) > 0.99f);
        // A vehicle's reservation at its target also shows on the human grid, so an unrelated user
        // sees that node as reserved.
        Assert.True(Paths.IsClosestNodeReserved(target, new User(), PathfinderType.Human));
    }

    [Fact]
    public void AreasCutOverlapsAndKnowTheirConnections()
    {
        // A first mission's areas, then a second mission: its areas join its own AreaSystem.
        new GameObject("Old").AddComponent<Area>().AreaBounds = new Bounds(Vector3.zero, Vector3.one);
        // The stepped frame registers the old area under the first mission before the reload
        // replaces it, and GetAreas below does not list it.
        Host.Step();
        Host.LoadScene("Test mission");
        Host.Step();
        var system = StateObjectHolder.GetActiveStateObjectHolder().GetManager<AreaSystem>();
        Area hall = new GameObject("Hall").AddComponent<Area>(), kitchen = new GameObject("Kitchen").AddComponent<Area>(),
             yard = new GameObject("Yard").AddComponent<Area>();
        hall.AreaBounds = new Bounds(Vector3.zero, new Vector3(10, 4, 10));
        // The kitchen spans x from 2 to 8 and overlaps the hall's -5 to 5 on x 2 to 5. The yard,
        // at x 18 to 22, touches neither.
        kitchen.AreaBounds = new Bounds(new Vector3(5, 0, 0), new Vector3(6, 4, 6));
        yard.AreaBounds = new Bounds(new Vector3(20, 0, 0), new Vector3(4, 4, 4));
        Host.Step();
        system.AddConnection(new Connection { A = hall, B = kitchen, Open = true });
        // The kitchen–yard connection is left closed, so it counts as a connection but not as an
        // access.
        system.AddConnection(new Connection { A = kitchen, B = yard });

        Assert.Equal(new IArea[] { hall, kitchen, yard }, system.GetAreas());
        // A generated id skips one that an area was given in the editor.
        Area porch = new GameObject("Porch").AddComponent<Area>(), shed = new GameObject("Shed").AddComponent<Area>();
        porch.AreaBounds = shed.AreaBounds = new Bounds(new Vector3(50, 0, 0), Vector3.one);
        // Setting _id before the frame that registers the areas makes the shed claim yard.Id + 1,
        // so the porch's generated id must differ.
        shed._id = yard.Id + 1;
        Host.Step();
        Assert.Same(shed, Area.GetArea(yard.Id + 1));
        Assert.NotEqual(shed.Id, porch.Id);
        system.RemoveAreas(porch, shed);
        // (4, 0, 0) lies in both the hall and the kitchen; it resolves to the kitchen, the later
        // area, while (-4, 0, 0) is only in the hall.
        Assert.Same(kitchen, Area.GetAreaAtPoint(new Vector3(4, 0, 0)));
        Assert.Same(hall, Area.GetAreaAtPoint(new Vector3(-4, 0, 0)));
        // ConnectedAreas lists both ends reached from the kitchen whether open or not;
        // AccessibleAreas keeps only the open one.
        Assert.Equal(new IArea[] { hall, yard }, kitchen.ConnectedAreas());
        Assert.Equal(new IArea[] { hall }, kitchen.AccessibleAreas());
        Assert.True(hall.IsConnected(kitchen) && !hall.IsConnected(yard));
        Assert.True(kitchen.IsAccessible(hall) && !kitchen.IsAccessible(yard));

        // After cleanup the system lists no areas and point lookups return null, even inside the
        // old kitchen bounds.
        system.CleanUp();
        Assert.Empty(system.GetAreas());
        Assert.Null(Area.GetAreaAtPoint(new Vector3(4, 0, 0)));
    }

    [Fact]
    public void NavigatorFollowsTheRoadsToTheCursor()
    {
        var roads = new GameObject("Roads").AddComponent<GraphHolder>();
        // A square of roads, with Links read in pairs as the edges 0–1, 1–2 and 2–3; there is no
        // edge 3–0, so reaching point 3 means going round three sides.
        roads.Graph = new MapGraph {
            Points = new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(0, 0, 10) },
            Links = new[] { 0, 1, 1, 2, 2, 3 } };
        var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // The camera looks straight down from y = 20, so a screen-centre cursor 20 units deep maps
        // to the world point (0, 0, 10), road point 3.
        camera.transform.position = new Vector3(0, 20, 10);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        var engine = new GameObject("Engine");
        engine.SetActive(false);
        var navigator = engine.AddComponent<GraphNavigator>();
        navigator.graphHolder = roads;
        navigator.speed = 5;
        engine.SetActive(true);
        Host.MousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 20);

        Host.SetKey(KeyCode.Mouse0, true);
        Host.Step();
        // _calculatedPath is private, so it is read by reflection; renaming that field breaks this
        // test.
        var preview = (Vector3[])typeof(GraphNavigator).GetField("_calculatedPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navigator);
        Assert.Equal(new Vector3(10, 0, 10), preview[3]);
        Near(new Vector3(0, 0, 10), preview.Last());
        // While the button is held only the preview path is built, and the engine stays at its
        // start.
        Assert.Equal(Vector3.zero, engine.transform.position);

        Host.SetKey(KeyCode.Mouse0, false);
        Host.Step(31);
        // At speed 5 the engine has covered 5 units along the first edge after these frames and
        // faces +x.
        Assert.Equal(5f, engine.transform.position.x, 3);
        Near(Vector3.right, engine.transform.forward);
        Host.Step(200);
        // The whole route is 30 units long, about 6 seconds at speed 5, so 200 more frames end on
        // point 3 facing -x along the last edge.
        Near(new Vector3(0, 0, 10), engine.transform.position);
        Near(Vector3.left, engine.transform.forward);
        Assert.Contains("Log: OnPathCompleted", Host.Log);

        // SetPath bypasses the cursor, and the engine follows the given points straight from where
        // it stands.
        navigator.SetPath(new[] { engine.transform.position, new Vector3(0, 0, 15) });
        Host.Step(60);
        Near(new Vector3(0, 0, 15), engine.transform.position);
    }
}
