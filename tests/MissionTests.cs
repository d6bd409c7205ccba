/*
 * Checks the mission scene: what is set up on entry, how mediators and views are made and removed
 * for vehicles, staff and tools, and how extinguishers, hose connection points and vehicle views
 * behave. The constructor starts the test world, puts the first two staff and an extinguisher
 * storage on the first fire engine, and dispatches and accepts a mission, so each test begins
 * inside it. Mediators come from the mission holder through Mediator, which hands them back even
 * for models never seen before, such as new tools. Registered instead reads the holder's private
 * table, so presence can be checked without adding anything. Listen records subscriptions that
 * Dispose removes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Messages;
using Fragment;
using Fragment.Pathfinding;
using Fragment.R2;
using Fragment.R2.DispatchSystem;
using Fragment.R2.PlayerProgression;
using Fragment.R2.Tutorials;
using UnityEngine;
using Xunit;

public class MissionTests : IDisposable
{
    readonly List<Action> _cleanUp = new List<Action>();
    readonly Vehicle _engine;
    readonly Staff[] _crew;
    /// <summary>
    /// A fresh storage for each test, put into the engine's first tool slot in the constructor.
    /// </summary>
    readonly ExtinguisherStorage _storage = new ExtinguisherStorage();
    /// <summary>
    /// Kept so tests can tell the current mission apart from another built from the same data.
    /// </summary>
    readonly Dispatch _dispatch;

    /// <summary>
    /// The engine, with two of the crew and an extinguisher storage, is sent to a dispatch from the
    /// map; accepting it enters the mission.
    /// </summary>
    public MissionTests()
    {
        TestWorld.Start();
        Control.SetStateByType(GameState.Type.Map);
        Host.Step(3);
        var map = StateObjectHolder.GetStateObject(GameState.Type.Map).GetComponent<StateObjectHolder>();
        _engine = Data.PlayerVehicles.OfType<FireEngine>().First();
        // The first two staff of any type make up the crew.
        _crew = Data.PlayerStaff.Take(2).ToArray();
        foreach (Staff staff in _crew)
        {
            // Each is moved off the vehicle it starts on, as a member has one vehicle.
            if (staff.AssociatedVehicle != null)
                staff.AssociatedVehicle.RemoveStaffMemberFromVehicle(staff);
            _engine.AddStaffMemberToVehicle(staff);
        }
        _engine.ToolSlots[0].SetTool(_storage);
        // The same dispatch set-up as on the map: mission data 2 at the origin, registered before
        // the engine is sent.
        _dispatch = new Dispatch(AppManager.Game.Dispatch.GetNextId(), MissionContainer.Instance.GetMissionInstanceData(2), Vector3.zero, 0);
        AppManager.Game.Dispatch.AddDispatch(_dispatch);
        var sent = (DispatchVehicleMediator)map.GetMediator(_engine);
        sent.Dispatch(_dispatch);
        _dispatch.Accept();
        Host.Step(3);
    }

    public void Dispose()
    {
        _cleanUp.ForEach(a => a());
    }

    static GameStateControl Control { get { return MonoSingleton<GameStateControl>.Instance; } }

    static PlayerData Data { get { return AppManager.Game.CurrentPlayerData; } }

    static MissionStateObjectHolder Holder
    {
        get { return StateObjectHolder.GetStateObject(GameState.Type.Mission).GetComponent<MissionStateObjectHolder>(); }
    }

    static T Mediator<T>(IModel model) where T : class
    {
        // The as-cast gives null instead of throwing when the mediator is of another type.
        return Holder.GetMediator(model) as T;
    }

    /// <summary>Whether the holder has a mediator for the model, without making one.</summary>
    static bool Registered(IModel model)
    {
        // Relies on the holder having a private instance field of exactly this name that can be
        // read as an IDictionary keyed by model.
        var mediators = (IDictionary)typeof(MissionStateObjectHolder).GetField("_mediators", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Holder);
        return mediators.Contains(model);
    }

    List<T> Listen<T>()
    {
        var heard = new List<T>();
        _cleanUp.Add(AppManager.EventAggregator.Subscribe<T>(heard.Add, false).Dispose);
        return heard;
    }

    /// <summary>
    /// Empty child objects build up prefab-like hierarchies for views to find.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Vectors count as equal within a distance of 0.001; the message shows both.
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    [Fact]
    public void MissionSceneAddsTheUnitsOnSiteAndFollowsVehiclesAndTools()
    {
        MissionStateObjectHolder holder = Holder;
        Assert.Equal(GameState.Type.Mission, Control.CurrentState.StateType);
        Assert.True(holder.SpawnPointDone);
        Assert.NotNull(holder.GetManager<SelectionSystem>());
        Assert.NotNull(holder.GetManager<CommandSystem>());
        Assert.NotNull(holder.GetManager<AreaSystem>());
        Assert.NotNull(holder.GetManager<MissionManager>());
        Assert.NotNull(holder.GetManager<FireManager>());
        Assert.NotNull(holder.GetManager<AllowedCommandManager>());
        Assert.NotNull(holder.GetManager<AllowedToolManager>());
        Assert.NotNull(holder.GetManager<TutorialHighlightManager>());
        Assert.NotNull(holder.GetManager<SpawnPositionManager>());
        // The pathfinding system gives a vehicle node for the origin, so navigation is in place.
        Assert.NotNull(holder.GetManager<PathFindingSystem>().GetClosestNode(Vector3.zero, PathfinderType.Vehicle));

        var engine = Mediator<FireEngineMediator>(_engine);
        Transform spawnPoint = ((SpawnPoint)UnityEngine.Object.FindObjectOfType(typeof(SpawnPoint))).transform;
        // The engine stands on the SpawnPoint, and the two crew stand on its first two child
        // transforms, in crew order.
        Near(spawnPoint.position, engine.Position);
        StaffMediator[] crew = _crew.Select(Mediator<StaffMediator>).ToArray();
        Assert.All(crew, staff => Assert.IsType<StaffView>(staff.CurrentView));
        Assert.Equal(spawnPoint.Cast<Transform>().Take(2).Select(t => t.position), crew.Select(staff => staff.Position));
        Assert.IsType<ExtinguisherStorageMediator>(holder.GetMediator(_storage));
        Assert.IsType<PumpMediator>(holder.GetMediator(_engine.AssociatedPump));

        var created = Listen<VehicleCreatedMessage>();
        Vehicle ambulance = Data.PlayerVehicles.OfType<Ambulance>().First();
        // A new Mission built from the same data is not the current mission, so this entry is
        // ignored: no created message is sent and no mediator is registered.
        AppManager.EventAggregator.Publish(new VehicleEnteredMissionMessage(ambulance, new Mission(_dispatch.MissionData)));
        Assert.Empty(created);
        Assert.False(Registered(ambulance));
        AppManager.EventAggregator.Publish(new VehicleEnteredMissionMessage(ambulance, _dispatch.Mission));
        Assert.Same(ambulance, created.Single().CreatedVehicle);
        Assert.IsType<AmbulanceMediator>(holder.GetMediator(ambulance));
        // Registering the ambulance also registers its pump.
        Assert.True(Registered(ambulance.AssociatedPump));

        var hose = new SupplyHose();
        // A tool-created message alone is enough to register a mediator for the hose.
        AppManager.EventAggregator.Publish(new ToolCreatedMessage(hose));
        Assert.True(Registered(hose));
        Assert.IsType<HoseMediator>(holder.GetMediator(hose));

        // One frame after the engine is destroyed, its view, the crew views, its tools, crew,
        // driver and the engine itself are all gone from the holder, while the ambulance stays.
        AppManager.EventAggregator.Publish(new VehicleDestroyedMessage(_engine));
        Host.Step();
        Assert.True(engine.CurrentView == null);
        Assert.All(crew, staff => Assert.Null(staff.CurrentView));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<StaffView>());
        Assert.DoesNotContain(_engine.AssociatedTools.Concat<IModel>(_crew).Concat(new IModel[] { _engine, _engine.Driver }), Registered);
        Assert.True(Registered(ambulance));

        // A model with no mediator type gets none, asked twice, and the scene still goes down.
        var unmapped = new Unmapped();
        Assert.Null(holder.GetMediator(unmapped));
        Assert.Null(holder.GetMediator(unmapped));
        // Leaving for the map three frames later destroys every vehicle view.
        Control.SetStateByType(GameState.Type.Map);
        Host.Step(3);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<VehicleView>());
    }

    /// <summary>
    /// A model type for which the holder has no mediator; Reset does nothing.
    /// </summary>
    class Unmapped : IModel
    {
        public void Reset()
        {
        }
    }

    [Fact]
    public void ToolMediatorsMakeTheirViewsUnderTheParent()
    {
        var parent = new GameObject("Parent").transform;
        parent.position = new Vector3(5f, 0f, 5f);
        // The axe view sits at the parent's position and carries no ToolTarget.
        var axe = Mediator<AxeMediator>(new Axe());
        Assert.True(axe.CreateToolView(parent));
        Assert.IsType<AxeView>(axe.CurrentView);
        Assert.Same(parent, axe.CurrentView.transform.parent);
        Near(parent.position, axe.Position);
        Assert.Null(axe.CurrentView.GetComponent<ToolTarget>());

        // Each medical tool's view type is its model name plus "View". It sits at local zero and
        // has a ToolTarget that points back to its mediator.
        foreach (ToolModel medical in new ToolModel[] { new MedKit(), new DoctorKit(), new Defibrillator() })
        {
            var mediator = Mediator<ToolMediator>(medical);
            Assert.True(mediator.CreateToolView(parent));
            Assert.Equal(medical.GetType().Name + "View", mediator.CurrentView.GetType().Name);
            Assert.Same(parent, mediator.CurrentView.transform.parent);
            Near(Vector3.zero, mediator.CurrentView.transform.localPosition);
            Assert.Same(mediator, mediator.CurrentView.GetComponent<ToolTarget>().RelatedTool);
        }

        var hose = Mediator<ConnectingHoseMediator>(new ConnectingHose());
        Assert.True(hose.CreateToolView(parent));
        Assert.IsType<ConnectingHoseView>(hose.CurrentView);
        Assert.Same(parent, hose.CurrentView.transform.parent);
        // The connecting hose's Position stays at the world origin, though its view is parented
        // under a transform at (5, 0, 5).
        Near(Vector3.zero, hose.Position);
    }

    [Fact]
    public void ExtinguisherStorageHandsOutFourAndTakesBackFour()
    {
        var storage = Mediator<ExtinguisherStorageMediator>(_storage);
        var staff = Mediator<StaffMediator>(_crew[0]);

        // Four pickups give four different extinguishers, each tied to this storage; a fifth
        // pickup gives null.
        ToolMediator[] taken = Enumerable.Range(0, 4).Select(i => storage.PickUpTool(staff)).ToArray();
        Assert.All(taken, tool => Assert.Same(storage, Assert.IsType<PortableExtinguisherMediator>(tool).ToolStorage));
        Assert.Equal(4, taken.Distinct().Count());
        Assert.Null(storage.PickUpTool(staff));

        // Returning null fails, each of the four returns once, and returning the same one again
        // fails because it is already back.
        Assert.False(storage.ReturnToolToStorage(null));
        Assert.All(taken, tool => Assert.True(storage.ReturnToolToStorage(tool)));
        Assert.False(storage.ReturnToolToStorage(taken[0]));
        Assert.NotNull(storage.GetToolFromStorage());
    }

    [Fact]
    public void ExtinguishantIsConsumedWithinCapacity()
    {
        var changes = Listen<VehicleWaterAmountChanged>();
        var extinguisher = (PortableExtinguisherMediator)Mediator<ExtinguisherStorageMediator>(_storage).GetToolFromStorage();
        ExtinguisherModel model = extinguisher.ExtinguisherModel;
        float full = extinguisher.MaxAmountOfExtinguishant;
        var statuses = new List<ToolMediator>();
        extinguisher.StatusChanged += statuses.Add;

        // Taking a quarter leaves three quarters. That amount is published once for this model,
        // and StatusChanged fires once.
        extinguisher.ConsumeExtinguishant(full / 4);
        Assert.Equal(full * 3 / 4, model.AmountOfExtinguishant);
        Assert.Equal(full * 3 / 4, changes.Single().Amount);
        Assert.Same(model, changes.Single().Model);
        Assert.Equal(new ToolMediator[] { extinguisher }, statuses);
        Assert.True(extinguisher.HasExtinguishant());
        Assert.True(extinguisher.CanBeUsed());

        // Asking for the full amount when only three quarters remain stops at zero.
        extinguisher.ConsumeExtinguishant(full);
        Assert.Equal(0f, extinguisher.ExtinguishantAmount);
        Assert.False(extinguisher.HasExtinguishant());
        Assert.False(extinguisher.CanBeUsed());

        // Refilling half from empty gives half; refilling a full amount on top of that stops at
        // capacity.
        model.Refill(full / 2);
        Assert.Equal(full / 2, model.AmountOfExtinguishant);
        model.Refill(full);
        Assert.Equal(full, model.AmountOfExtinguishant);
        extinguisher.ConsumeExtinguishant(1f);
        // Reset brings the amount back to full after some was used.
        model.Reset();
        Assert.Equal(full, extinguisher.ExtinguishantAmount);

        // Without its own pressure an empty tool is still usable.
        var nozzle = Mediator<NozzleMediator>(new Nozzle());
        Assert.False(nozzle.HasExtinguishant());
        Assert.True(nozzle.CanBeUsed());
    }

    [Fact]
    public void ConnectionPointViewShowsTheLaidHosesAndTakesMore()
    {
        var pump = Mediator<PumpMediator>(_engine.AssociatedPump);
        var hydrant = Mediator<FirehydrantMediator>(new FireHydrant());
        var nozzle = Mediator<NozzleMediator>(new Nozzle());
        HoseMediator[] hoses = new Hose[] { new SupplyHose(), new AttackHose(), new AttackHose(), new CouplerHose() }.Select(Mediator<HoseMediator>).ToArray();
        ExtinguishingSystem network = AppManager.Game.CurrentMission.ExtinguishingSystem;
        // Supply hose from hydrant to pump and attack hose from pump to nozzle, laid in the
        // mission's network before the view exists.
        network.ConnectHose(hoses[0], hydrant, pump);
        network.ConnectHose(hoses[1], pump, nozzle);

        var go = new GameObject("Pump");
        // The view is added while the object is inactive. Unity delays its Awake until activation,
        // when all three points (one input, two outputs) already exist.
        go.SetActive(false);
        foreach (Hose.ConnectionType type in new[] { Hose.ConnectionType.Input, Hose.ConnectionType.Output, Hose.ConnectionType.Output })
            Child(go, type.ToString()).AddComponent<HoseConnectionPoint>().HoseConnectionType = type;
        var view = go.AddComponent<ExtinguishantConnectionPointView>();
        go.SetActive(true);
        // Once given the pump, the view shows the hoses already laid: the supply hose on the input
        // and the attack hose on an output.
        view.RelatedMediator = pump;

        Assert.Equal(Hose.ConnectionType.Input, view.GetConnectionPoint(hoses[0]).HoseConnectionType);
        Assert.Equal(Hose.ConnectionType.Output, view.GetConnectionPoint(hoses[1]).HoseConnectionType);
        Assert.Null(view.GetConnectionPoint(hoses[2]));
        // The input is taken, so this fails, while the second output is free. The coupler then
        // fails because both outputs are in use.
        Assert.False(view.ConnectHose(hoses[2], Hose.ConnectionType.Input));
        Assert.True(view.ConnectHose(hoses[2], Hose.ConnectionType.Output));
        Assert.False(view.ConnectHose(hoses[3], Hose.ConnectionType.Output));

        // Disconnecting frees an output, and a second disconnect fails. The coupler then fits, for
        // three points in use.
        Assert.True(view.DisconnectHose(hoses[1]));
        Assert.False(view.DisconnectHose(hoses[1]));
        Assert.Null(view.GetConnectionPoint(hoses[1]));
        Assert.True(view.ConnectHose(hoses[3], Hose.ConnectionType.Output));
        Assert.Equal(3, go.GetComponentsInChildren<HoseConnectionPoint>().Count(point => point.IsConnected()));
    }

    [Fact]
    public void VehicleViewsTakeTheVehicleAndMoveTheirHullAndTires()
    {
        var engineView = Assert.IsType<VehicleView>(Mediator<VehicleMediator>(_engine).CurrentView);
        Assert.IsType<AstarVehicleMover>(engineView.Mover);
        // The engine's view moves with an A* mover at the engine's speed.
        Assert.Equal(_engine.Speed, engineView.Mover.Speed);

        Vehicle carrier = VehicleContainer.Instance.ConstructVehicle(new VehicleTemplate(VehicleTemplate.Type.WaterCarrier));
        carrier.VehicleColor = VehicleColorContainer.Instance.VehicleColors[2];
        var mediator = Mediator<WaterCarrierMediator>(carrier);
        var own = Assert.IsType<WaterCarrierView>(mediator.CurrentView);
        // The carrier's view target is tied to the carrier's own pump.
        Assert.Same(carrier.AssociatedPump, ((WaterCarrierTarget)own.VehicleTarget).Pump);
        Vehicle tender = VehicleContainer.Instance.ConstructVehicle(new VehicleTemplate(VehicleTemplate.Type.WaterTender));
        Assert.IsType<WaterTenderView>(Mediator<WaterTenderMediator>(tender).CurrentView);

        // A water carrier as its prefab would be: body, callsign plates, wheels, doors and the point
        // where hoses are connected.
        var truck = new GameObject("Truck");
        // Built inactive, like the pump above, so the view's Awake runs only after its material,
        // renderers and children are in place.
        truck.SetActive(false);
        truck.transform.position = new Vector3(0f, 0f, -8f);
        GameObject body = Child(truck, "Body");
        VehicleHull hull = body.AddComponent<VehicleHull>();
        var paint = body.AddComponent<Renderer>();
        TextMesh[] plates = { Child(body, "Front").AddComponent<TextMesh>(), Child(body, "Back").AddComponent<TextMesh>() };
        GameObject[] wheels = Enumerable.Range(0, 4).Select(i => Child(truck, "Wheel" + i)).ToArray();
        VehicleTires tires = Child(truck, "Axles").AddComponent<VehicleTires>();
        // The rear two wheels are the tires, and the first of them gets a renderer with a set
        // size; the front two are the steering tires.
        tires.Tires = wheels.Skip(2).ToArray();
        tires.Tires[0].AddComponent<Renderer>().size = new Vector3(0.5f, 1f, 1f);
        tires.FrontTires = wheels.Take(2).ToArray();
        VehicleExitPoints exits = Child(truck, "Exits").AddComponent<VehicleExitPoints>();
        GameObject animationPoint = Child(body, "AnimationPoint");
        var view = truck.AddComponent<WaterCarrierView>();
        view.vehMaterial = new Material();
        view.renderers = new[] { paint };
        truck.SetActive(true);
        view.CurrentUnitMediator = mediator;

        // The paint renderer gets its own material instead of the shared one, tinted with the
        // colour picked from index 2, which shows as red.
        Assert.NotSame(view.vehMaterial, paint.material);
        Assert.Equal(Color.red, paint.material.GetColor("_MainTint"));
        Assert.All(plates, plate => Assert.Equal(carrier.Callsign, plate.text));
        Assert.Equal(carrier.Speed, view.Mover.Speed);
        Assert.Equal(mediator.Acceleration, view.Mover.Acceleration);
        Assert.Same(exits, view.GetExitPoints());
        Assert.Same(animationPoint.transform, view.AnimationPoint);
        var target = animationPoint.GetComponent<WaterCarrierTarget>();
        Assert.Same(target, view.VehicleTarget);
        Assert.Same(carrier.AssociatedPump, target.Pump);

        // A highlight for another vehicle adds nothing to the truck; one for the carrier adds a
        // TargetHighlight, which the false message turns off.
        AppManager.EventAggregator.Publish(new HighlightViewMessage(_engine, true));
        Assert.Null(truck.GetComponent<TargetHighlight>());
        AppManager.EventAggregator.Publish(new HighlightViewMessage(carrier, true));
        Assert.True(truck.GetComponent<TargetHighlight>().IsHighlighted);
        AppManager.EventAggregator.Publish(new HighlightViewMessage(carrier, false));
        Assert.False(truck.GetComponent<TargetHighlight>().IsHighlighted);

        // Off to the right: the front wheels steer right, the wheels spin, and the body leans back
        // as the truck speeds up and forward as it brakes.
        bool reached = false;
        // The truck drives from (0, 0, −8) to (10, 0, 4). The loop stops on arrival or after 600
        // frames (20 seconds at 30 a second).
        view.Mover.MoveTo(new Vector3(10f, 0f, 4f), () => reached = true);
        var leans = new List<float>();
        var steering = new List<float>();
        for (int frame = 0; frame < 600 && !reached; frame++)
        {
            Host.Step();
            // DeltaAngle maps Euler angles of 0–360 to −180–180, so leaning back reads negative
            // and steering right reads positive.
            leans.Add(Mathf.DeltaAngle(0f, body.transform.localEulerAngles.x));
            steering.Add(Mathf.DeltaAngle(0f, wheels[0].transform.localEulerAngles.y));
        }

        Assert.True(reached);
        // Leaning back by more than a degree comes first and leaning forward later. Steering peaks
        // between 10 and 45 degrees, and the rear wheel has turned.
        Assert.True(leans.Min() < -1f && leans.Max() > 1f);
        Assert.True(leans.IndexOf(leans.Min()) < leans.IndexOf(leans.Max()));
        Assert.InRange(steering.Max(), 10f, 45f);
        Assert.NotEqual(Quaternion.identity, wheels[2].transform.localRotation);
    }
}
