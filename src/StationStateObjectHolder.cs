/*
 * Station-scene holder that ties one Station model, chosen by RelatedStationId, to the vehicle and
 * staff slot objects placed in the scene. Before the base Awake runs, it pairs the model's slots
 * with the scene slots by index and subscribes to the station's unit added and removed events.
 * Each unit at the station gets a mediator built from a type table. Whenever units come or go,
 * UpdateStationSlots places each view on its scene slot or hides it. Enabling the holder selects
 * the station and switches the GUI to the station overview, and destroying it discards the tracked
 * mediators.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class StationStateObjectHolder : StateObjectHolder {
    public int RelatedStationId;

    public StationUnitSlot[] VehicleSlots;
    public StationUnitSlot[] StaffSlots;

    private Station _relatedStation;
    /// <summary>
    /// Keyed by the station's model slots; the values are the scene slot objects supplied through
    /// VehicleSlots and StaffSlots.
    /// </summary>
    private readonly Dictionary<VehicleSlot, StationUnitSlot> _vehicleSlots = new Dictionary<VehicleSlot, StationUnitSlot>();
    private readonly Dictionary<StaffSlot, StationUnitSlot> _staffSlots = new Dictionary<StaffSlot, StationUnitSlot>();
    private Dictionary<Fragment.IModel, IMediator> _mediators = new Dictionary<Fragment.IModel, IMediator>();

    /// <summary>
    /// Lookup uses the exact runtime type of the model, so a type derived from one of these gets no
    /// mediator. Each mediator type is created with the model as its single constructor argument.
    /// </summary>
    private static readonly Dictionary<Type, Type> modelMediatorMappings = new Dictionary<Type, Type> {
        {typeof (Firefighter), typeof (StationFirefighterMediator)},
        {typeof (Engineer), typeof (StationEngineerMediator)},
        {typeof (Paramedic), typeof (StationParamedicMediator)},
        {typeof (FireEngine), typeof (StationFireEngineMediator)},
        {typeof (LadderVehicle), typeof (StationLadderVehicleMediator)},
        {typeof (Ambulance), typeof (StationAmbulanceMediator)},
        {typeof (LightFireEngine), typeof (StationLightFireEngineMediator)},
        {typeof (FoamTender), typeof  (StationFoamTenderMediator)},
        {typeof (PowderTender), typeof (StationPowderTenderMediator)},
        {typeof (WaterCarrier), typeof (StationWaterCarrierMediator)},
        {typeof (WaterTender), typeof (StationWaterTenderMediator)},
    };

    private SelectionSystem _selectionSystem;

    /// <summary>
    /// Reverse lookup from a scene slot to the station's slot; ContainsValue scans every entry of
    /// the map.
    /// </summary>
    public VehicleSlot GetVehicleSlot(StationUnitSlot slot) {
        if (_vehicleSlots.ContainsValue(slot)) {
            return _vehicleSlots.GetKeyByValue(slot);
        }

        return null;
    }

    public Station RelatedStation {
        get { return _relatedStation; }
    }

    protected override void InitObjectHolder() {
        _selectionSystem = new SelectionSystem();
        AddManager(_selectionSystem);
    }

    protected override void AfterInitActions() {}

    /// <summary>
    /// The station and the slot maps must exist before base.Awake, because base.Awake ends in
    /// AddUnits, which reads them.
    /// </summary>
    protected override void Awake() {
        InitRelatedStation();
        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();
        Station.SelectedStation = _relatedStation;
        GUIState.GUIStateDeactivatedEvent += OnGUIStateDeactivated;

        // Runs after base.OnEnable has made Station the active game state.
        MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(GUIState.Type.StationOverview);
    }
    
    protected void OnDisable() {
        GUIState.GUIStateDeactivatedEvent -= OnGUIStateDeactivated;
    }

    /// <summary>
    /// base.OnDestroy has already unsubscribed, removed the registry entry and cleaned up the
    /// managers. Mediators still tracked in _mediators are discarded here without destroying their
    /// views.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();
        UnregisterEventHandlers();
        CleanUpManagers();

        foreach (IMediator mediator in _mediators.Values) {
            mediator.Discard();
        }
    }

    private void OnGUIStateDeactivated(GUIState.Type stateType, GUIState.GUIStateActivatedDelegate activatedDelegate) {
        _selectionSystem.ClearSelection();
    }

    private void UnregisterEventHandlers() {
        if (_relatedStation != null) {
            _relatedStation.UnitAddedToStation -= HandleUnitAddedToTheStation;
            _relatedStation.UnitRemovedFromStation -= HandleUnitRemovedFromStation;
        }
    }

    private void RegisterEventHandlers() {
        _relatedStation.UnitAddedToStation += HandleUnitAddedToTheStation;
        _relatedStation.UnitRemovedFromStation += HandleUnitRemovedFromStation;
    }

    private void InitRelatedStation() {
        _relatedStation = Station.GetStationById(RelatedStationId);
        if (_relatedStation == null) {
            Debug.LogError("Could not find a station with id " + RelatedStationId);
        } else {
            RegisterEventHandlers();
        }

        // vehicle slots
        if (_relatedStation.GetAmountOfVehicleSlots() != VehicleSlots.Length) {
            // On a count mismatch no vehicle slots are paired, and only the error is logged.
            Debug.LogError("There is wrong number of vehicle slots in scene!");
        } else {
            // Pairs by array index: slots[i] belongs to VehicleSlots[i], so the order of the scene
            // array must match the order GetVehicleSlots returns.
            VehicleSlot[] slots = _relatedStation.GetVehicleSlots(false);
            for (int i = 0; i < VehicleSlots.Length; ++i) {
                _vehicleSlots.Add(slots[i], VehicleSlots[i]);
            }
        }

        // staff slots
        if (_relatedStation.GetAmountOfStaffSlots() != StaffSlots.Length) {
            Debug.LogError("There is wrong number of staff slots in scene!");
        } else {
            // Same index pairing as for vehicles, this time against StaffSlots.
            StaffSlot[] slots = _relatedStation.GetStaffSlots(false);
            for (int i = 0; i < StaffSlots.Length; ++i) {
                _staffSlots.Add(slots[i], StaffSlots[i]);
            }
        }
    }

    /// <summary>
    /// The mediator must exist before the refresh so the new unit's view can be placed. A null unit
    /// only refreshes positions.
    /// </summary>
    private void HandleUnitAddedToTheStation(Unit unit) {
        if (unit != null) {
            AddUnit(unit);
        }

        UpdateStationSlots();
    }

    private void HandleUnitRemovedFromStation(Unit unit) {
        UpdateStationSlots();

        if (unit != null) {
            RemoveUnit(unit);
        }
    }

    /*
     * Checks positions of all units at the station and moves their views to the correct positions.
     */
    private void UpdateStationSlots() {
        // Every vehicle at the station is rechecked, not only the one that changed. A vehicle
        // without a station slot has its view hidden.
        Vehicle[] vehicles = _relatedStation.GetVehiclesAtThisStation();
        foreach (Vehicle vehicle in vehicles) {
            var mediator = GetMediator(vehicle) as StationVehicleMediator;
            StationUnitSlot stationVehicleSlot = GetVehicleSlot(vehicle);
            if (stationVehicleSlot != null) {
                mediator.ShowView();
                mediator.InitCameraTarget(stationVehicleSlot.Floor, stationVehicleSlot.MaxDist, stationVehicleSlot.MinDist, stationVehicleSlot.AllowRotate, stationVehicleSlot.RotateAngle, stationVehicleSlot.LookAtHeightOffset, stationVehicleSlot.transform.position);
                mediator.VehicleView.SetTransform(stationVehicleSlot.transform, Vector3.zero, Quaternion.identity, Space.Self);
                mediator.UpdateVisibility();
            } else {
                mediator.HideView();
            }
        }

        Staff[] staffList = _relatedStation.GetStaffAtThisStation();
        foreach (Staff staff in staffList) {
            var mediator = GetMediator(staff) as StationStaffMediator;
            // Only a StationStaffSlot passes this cast; any other slot type leaves the staff
            // member hidden, the same as having no slot.
            var stationStaffSlot = GetStaffSlot(staff) as StationStaffSlot;
            if (stationStaffSlot != null) {
                mediator.ShowView();
                mediator.InitCameraTarget(stationStaffSlot.Floor, stationStaffSlot.MaxDist, stationStaffSlot.MinDist, stationStaffSlot.AllowRotate, stationStaffSlot.RotateAngle, stationStaffSlot.LookAtHeightOffset, stationStaffSlot.transform.position);
                mediator.StaffView.SetTransform(stationStaffSlot.transform, Vector3.zero, Quaternion.identity, Space.Self);
                mediator.UpdateVisibility();
                // Each refresh picks a new random animation from the slot, so staff animations can
                // change whenever any unit arrives or leaves.
                mediator.SetAnimation(stationStaffSlot.GetRandomAnimationString());
            }
            else {
                mediator.HideView();
            }
        }

    }

    public override GameState.Type CurrentGameState {
        get { return GameState.Type.Station; }
    }

    protected override void AddUnits() {
        Vehicle[] vehiclesAtStation = _relatedStation.GetVehiclesAtThisStation();
        foreach (Vehicle vehicle in vehiclesAtStation) {
            AddUnit(vehicle);
        }

        Staff[] staffAtStation = _relatedStation.GetStaffAtThisStation();
        foreach (Staff staff in staffAtStation) {
            AddUnit(staff);
        }

        // Passing null skips AddUnit and only runs the position refresh for all the units just
        // added.
        HandleUnitAddedToTheStation(null); // update positions of units
    }

    /// <summary>
    /// Returns false for a unit that is already tracked and for a model type with no mediator. It
    /// also returns false when mediator creation throws, logging the exception instead of passing
    /// it on. The view is shown at once, and the next UpdateStationSlots places or hides it.
    /// </summary>
    private bool AddUnit(Unit unit) {
        try {
            if (_mediators.ContainsKey(unit)) {
                return false;
            }

            IMediator mediator = CreateMediator(unit);

            if (mediator == null) {
                return false;
            }

            _mediators.Add(unit, mediator);
            mediator.ShowView();

            return true;
        } catch (Exception e) {
            Debug.LogError("Type: " + e.GetType() + " " + e.Message + " " + e.InnerException);
        }

        return false;
    }

    private bool RemoveUnit(Unit unit) {
        if (_mediators.ContainsKey(unit)) {
            IMediator mediator = _mediators[unit];
            _mediators.Remove(unit);
            // The view is destroyed here, unlike in OnDestroy, where tracked mediators are only
            // discarded.
            mediator.DestroyView();
            mediator.Discard();
        }

        return false;
    }

    protected override IMediator CreateMediator(Fragment.IModel model) {
        Type mediatorType;
        if (modelMediatorMappings.TryGetValue(model.GetType(), out mediatorType)) {
            // Example: an Ambulance model yields new StationAmbulanceMediator(model). A mediator
            // type with no constructor taking that argument makes Activator throw, and AddUnit
            // catches the exception.
            return Activator.CreateInstance(mediatorType, model) as IMediator;
        } else {
            Debug.LogError("Could not found a mediator for model " + model.GetType().Name);
        }

        return null;
    }

    /// <summary>
    /// Falls back to building a new mediator, which is returned without being added to _mediators.
    /// </summary>
    public override IMediator GetMediator(Fragment.IModel model) {
        if (model == null)
            return null;

        IMediator m;
        _mediators.TryGetValue(model, out m);
        if (m == null) {
            m = CreateMediator(model);
        }

        return m;
    }

    /// <summary>
    /// Translates the station's slot for this vehicle into the scene slot, or returns null when the
    /// vehicle holds no slot.
    /// </summary>
    public StationUnitSlot GetVehicleSlot(Vehicle vehicle) {
        var vehicleSlot = _relatedStation.GetSlotByVehicle(vehicle);
        if (vehicleSlot != null) {
            return _vehicleSlots[vehicleSlot];
        }

        return null;
    }

    public StationUnitSlot GetStaffSlot(Staff staff) {
        StaffSlot staffSlot = _relatedStation.GetSlotByStaff(staff);
        if (staffSlot != null) {
            return _staffSlots[staffSlot];
        }

        return null;
    }

}
