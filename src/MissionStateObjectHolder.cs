/*
 * Scene object holder for a mission. It creates the mission's managers. Once the spawn point
 * reports ready, it publishes a VehicleCreatedMessage for each attending vehicle, and its own
 * handler turns each one into cached mediators for the vehicle, its staff and its tools, spawning
 * the staff and rolling back on failure. Vehicles that enter the current mission later take the
 * same path, destroyed vehicles drop their mediators, and new tools get one through AddModel.
 * Mediators come from an exact-type lookup table and are cached per model instance; all remaining
 * ones are destroyed together with the holder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Fragment;
using Fragment.R2;
using Fragment.R2.Tutorials;

public class MissionStateObjectHolder : StateObjectHolder {
    #region mediator lookupa table

    [SerializeField]
    public GraphTypeHolder[] GraphTypes ;

    public PathFindingSystem.PathfindingType PathfindingType;

    public bool SpawnPointDone = false;

    /// <summary>
    /// Looked up by the model's exact runtime type, so a subclass of a listed model gets no
    /// mediator unless it has its own entry; the five hose models share HoseMediator.
    /// </summary>
    private static readonly Dictionary<Type, Type> ModelMediatorMappings = new Dictionary<Type, Type> {
        { typeof (Firefighter), typeof (FirefighterMediator) },
        { typeof (Engineer), typeof (EngineerMediator) },
        { typeof (Paramedic), typeof (ParamedicMediator) },

        { typeof (FireEngine), typeof (FireEngineMediator) },
        { typeof (LadderVehicle), typeof (LadderVehicleMediator) },
        { typeof (Ambulance), typeof (AmbulanceMediator) },
        { typeof (LightFireEngine), typeof (LightFireEngineMediator) },
        { typeof (FoamTender), typeof (FoamTenderMediator) },
        { typeof (WaterTender), typeof (WaterTenderMediator) },
        { typeof (PowderTender), typeof (PowderTenderMediator) },
        { typeof (WaterCarrier), typeof (WaterCarrierMediator) },

        { typeof (TurretModel), typeof (TurretMediator) },
        { typeof (Axe), typeof (AxeMediator) },
        { typeof (MainCoupler), typeof (MainCouplerMediator) },
        { typeof (PortableExtinguisher), typeof (PortableExtinguisherMediator) },
        { typeof (ConnectingHose), typeof (ConnectingHoseMediator) },
        { typeof (PumpModel), typeof (PumpMediator) },
        { typeof (FireHydrant), typeof (FirehydrantMediator) },
        { typeof (DryRiser), typeof (DryRiserMediator) },
        { typeof (HoseReel), typeof (HoseReelMediator) },
        { typeof (MedKit), typeof (MedKitMediator) },
        { typeof (FoamMixerModel), typeof (FoamMixerMediator) },
        { typeof (Stretcher), typeof (StretcherMediator) },
        { typeof (Nozzle), typeof (NozzleMediator) },
        { typeof (SupplyHose), typeof (HoseMediator) },
        { typeof (AttackHose), typeof (HoseMediator) },
        { typeof (HighPresssureHose), typeof (HoseMediator) },
        { typeof (CouplerHose), typeof (HoseMediator) },
        { typeof (FoamHose), typeof (HoseMediator) },
        { typeof (Civilian), typeof (CivilianMediator) },
        { typeof (Staircase), typeof (StaircaseMediator) },
        { typeof (PortablePump), typeof (PortablePumpMediator)},
        { typeof (UndergroundHydrant), typeof (UndergroundHydrantMediator) },
        { typeof (OxygenBottle), typeof (OxygenBottleMediator) },
        { typeof (DoctorKit), typeof (DoctorKitMediator) },
        { typeof (Defibrillator), typeof (DefibrillatorMediator) },
        { typeof (ExtinguisherStorage), typeof (ExtinguisherStorageMediator) },
        { typeof (OxygenBottleStorage), typeof (OxygenBottleStorageMediator) },
    };

    #endregion

    private ISubscription<VehicleCreatedMessage> _vehicleCreatedSubscription;
    private ISubscription<VehicleDestroyedMessage> _vehicleDestroyedSubscription;
    private ISubscription<VehicleEnteredMissionMessage> _vehicleEnteredSubscription;
    private ISubscription<ToolCreatedMessage> _toolCreatedSubscription;

    /// <summary>
    /// Guards AddUnits so the attending vehicles are published only once, however often
    /// AreAllInitializationsDone is called.
    /// </summary>
    private bool _unitsAdded = false;
    //------- MEDIATORS, VIEWS -------

    private readonly Dictionary<IModel, IMediator> _mediators = new Dictionary<IModel, IMediator>();

    #region Implementation of IGameState

    public override GameState.Type CurrentGameState {
        get {
            return GameState.Type.Mission;
        }
    }

    protected override void AddUnits() {
        // Each published message is handled by HandleVehicleCreatedMessage, so
        // RegisterEventListeners must have run before this.
        Vehicle[] vehicles = AppManager.Game.CurrentMission.GetAttendingVehicles();

        foreach (Vehicle vehicle in vehicles) {
            AppManager.EventAggregator.Publish(new VehicleCreatedMessage(vehicle));
        }
    }

    /// <summary>
    /// These subscriptions are released in UnregisterEventListeners; both methods call the base
    /// first.
    /// </summary>
    protected override void RegisterEventListeners() {
        base.RegisterEventListeners();

        _vehicleCreatedSubscription = AppManager.EventAggregator.Subscribe<VehicleCreatedMessage>(HandleVehicleCreatedMessage);
        _vehicleDestroyedSubscription = AppManager.EventAggregator.Subscribe<VehicleDestroyedMessage>(HandleVehicleDestroyedMessage);
        _vehicleEnteredSubscription = AppManager.EventAggregator.Subscribe<VehicleEnteredMissionMessage>(HandleVehicleEnteredMessage);
        _toolCreatedSubscription = AppManager.EventAggregator.Subscribe<ToolCreatedMessage>(HandleToolCreatedMessage);
    }

    protected override void UnregisterEventListeners() {
        base.UnregisterEventListeners();

        AppManager.EventAggregator.UnSubscribe(_vehicleCreatedSubscription);
        AppManager.EventAggregator.UnSubscribe(_vehicleDestroyedSubscription);
        AppManager.EventAggregator.UnSubscribe(_vehicleEnteredSubscription);
        AppManager.EventAggregator.UnSubscribe(_toolCreatedSubscription);
    }

    protected override void InitObjectHolder() {
        // The selection system is built first because the command system takes it as a constructor
        // argument.
        var selectionSystem = new SelectionSystem();
        AddManager(selectionSystem);
        AddManager(new CommandSystem(selectionSystem));
        AddManager(new PathFindingSystem(PathfindingType, GraphTypes));
        AddManager(new AreaSystem());
        AddManager(new MissionManager());
        AddManager(new FireManager());

        AddManager(new AllowedCommandManager());
        AddManager(new AllowedToolManager());
        AddManager(new TutorialHighlightManager());
        AddManager(new SpawnPositionManager());
    }

    // MISC
    protected override void AfterInitActions() {
    }

    public override void AreAllInitializationsDone() {
        // For example, InitDone sets SpawnPointDone, the next call here adds the units and sets
        // _unitsAdded, and later calls do nothing.
        if (SpawnPointDone && !_unitsAdded) {
            AddUnits();
            _unitsAdded = true;

        }
    }

    public override void InitDone(SpawnPoint spawnpoint) {
        SpawnPointDone = true;
    }

    #endregion

    #region Implementation of IMediatorFactory
    public override IMediator GetMediator(IModel model) {
        if (model == null) return null;

        IMediator result;
        _mediators.TryGetValue(model, out result);

        // A failed creation is not cached, so the next call tries again.
        if (result == null) {
            result = CreateMediator(model);
            if (result != null) {
                _mediators.Add(model, result);
            }
        }

        return result;
    }

    /// <summary>
    /// Activator passes the model to the mediator's constructor; a throwing constructor surfaces as
    /// a TargetInvocationException, which AddUnit and AddTool catch.
    /// </summary>
    protected override IMediator CreateMediator(IModel model) {
        Type mediatorType;
        if (ModelMediatorMappings.TryGetValue(model.GetType(), out mediatorType)) {

            return Activator.CreateInstance(mediatorType, model) as IMediator;
        }

        Debug.LogError("Could not found a mediator for model " + model.GetType().Name);
        return null;
    }
    #endregion

    #region Implementation of MonoBehaviour

    protected override void OnDestroy() {
        // Base cleanup runs first; then each mediator's view is destroyed before the mediator is
        // discarded, and the cache is emptied.
        base.OnDestroy();

        //destroy all mediators
        foreach (KeyValuePair<IModel, IMediator> pair in _mediators) {
            // AddModel keeps a null for a model with no mediator type; it has nothing to destroy.
            if (pair.Value == null) continue;
            pair.Value.DestroyView();
            pair.Value.Discard();
        }
        _mediators.Clear();
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Returns false without changes when the vehicle is already cached or has no mediator.
    /// </summary>
    private bool AddVehicle(Vehicle vehicle) {
        if (!AddUnit(vehicle)) return false;

        //remember: add if we need to clear in case of failure
        var unitList = new List<IModel>();

        // Every model that is added is recorded, so a failure removes exactly those models.
        unitList.Add(vehicle);

        var failed = false;

        foreach (Staff staffMember in vehicle.AssociatedStaff) {
            if (AddUnit(staffMember)) {
                unitList.Add(staffMember);

                // Each staff member is spawned as soon as their mediator exists, before any tools
                // are added.
                SpawnStaff(staffMember);
            } else {
                failed = true;
                break;
            }
        }

        // This loop still runs after a staff failure; any tools it adds are in unitList and are
        // removed by the rollback.
        foreach (ToolModel tool in vehicle.AssociatedTools) {
            if (!AddTool(tool)) {
                failed = true;
                break;
            }

            unitList.Add(tool);
        }

        // Rolls back the vehicle, staff and tools added so far.
        if (failed) {
            foreach (IModel failedUnit in unitList) {
                RemoveUnit(failedUnit);
            }
        }

        return !failed;
    }

    private void SpawnStaff(Staff staff) {
        // Without a SpawnPositionManager, or without a position for this member, the staff member
        // is not moved out of the vehicle.
        var spawnManager = GetManager<SpawnPositionManager>();

        if (spawnManager == null) return;

        // GetMediator returns the mediator that AddUnit has just cached; the cast requires staff
        // models to map to StaffMediator types.
        var staffMediator = (StaffMediator)GetMediator(staff);
        Transform spawnPos = spawnManager.GetSpawnPosition(staff);

        if (spawnPos != null)
            staffMediator.ExitVehicle(spawnPos);
    }

    private bool AddUnit(Unit unit) {
        try {
            // A model that is already cached counts as a failure, which makes AddVehicle roll
            // back.
            if (_mediators.ContainsKey(unit)) return false;

            IMediator mediator = CreateMediator(unit);

            if (mediator == null) return false;

            _mediators.Add(unit, mediator);
            return true;
        } catch (Exception e) {
            // Activator wraps constructor errors, so the inner exception carries the actual cause.
            Debug.LogError("Type: " + e.GetType() + " " + e.Message + " " + e.InnerException);
        }
        return false;
    }
        
    /// <summary>
    /// Follows the same rules as AddUnit, for tools: it returns false on a duplicate, a missing
    /// mediator or an exception.
    /// </summary>
    private bool AddTool(ToolModel tool) {
        try {
            if (_mediators.ContainsKey(tool)) return false;

            IMediator mediator = CreateMediator(tool);

            if (mediator == null) return false;

            _mediators.Add(tool, mediator);
            return true;
        } catch (Exception e) {
            Debug.LogError("Type: " + e.GetType() + " " + e.Message + " " + e.InnerException);
        }
        return false;
    }
        
    private bool RemoveUnit(IModel model) {
        // For a model that is not in the cache, GetMediator first creates and caches a mediator if
        // it can, and that mediator is then destroyed and removed at once.
        IMediator mediator = GetMediator(model);

        if (mediator != null) {
            mediator.DestroyView();
            mediator.Discard();
        }

        return _mediators.Remove(model);
    }

    #endregion

    #region Private events

    private void HandleVehicleCreatedMessage(VehicleCreatedMessage message) {
        if (AddVehicle(message.CreatedVehicle)) {
            Debug.Log("Vehicle created");
        }
    }

    private void HandleVehicleDestroyedMessage(VehicleDestroyedMessage message) {
        Vehicle vehicle = message.DestroyedVehicle;

        // The driver is removed first, then the other staff and the tools, and the vehicle itself
        // goes last.
        RemoveUnit(vehicle.Driver);

        foreach (Staff staffMember in vehicle.AssociatedStaff) {
            RemoveUnit(staffMember);
        }

        foreach (ToolModel tool in vehicle.AssociatedTools) {
            IMediator mediator;

            // Tools are only discarded and uncached, and only if a mediator exists, so no new
            // mediator is created for them the way RemoveUnit would create one.
            if (_mediators.TryGetValue(tool, out mediator)) {
                _mediators.Remove(tool);
                mediator.Discard();
            }
        }

        RemoveUnit(vehicle);
    }

    private void HandleVehicleEnteredMessage(VehicleEnteredMissionMessage message) {
        // Vehicles that arrive at another mission are ignored; those for the current mission go
        // through the same path as the initial units.
        if (message.Mission == AppManager.Game.CurrentMission) {
            AppManager.EventAggregator.Publish(new VehicleCreatedMessage(message.Vehicle));
        }
    }

    #endregion

    #region Misc event handling

    private void HandleToolCreatedMessage(ToolCreatedMessage message) {
        AddModel(message.Tool);
    }

    private bool AddModel(IModel model) {
        if (model == null) return false;

        // Unlike AddUnit, this stores the result even when it is null, and Dictionary.Add throws
        // if the tool is already cached.
        _mediators.Add(model, CreateMediator(model));
        return true;
    }

    protected void Start() {
        // Rebuilds the pathfinding graphs of the active AstarPath once the scene has started.
        AstarPath.active.Scan();
    }
    #endregion
}
