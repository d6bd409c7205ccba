using System;

/// <summary>
/// A screen inside a game state (a menu, a dialog, a shop). Activating and deactivating raise the
/// static events, handing the listeners the continuation of the change.
/// </summary>
public class GUIState {
    /// <summary>
    /// None is the zero value and stands for no open screen.
    /// </summary>
    public enum Type {
        None,
        LoadGame,
        Options,
        Credits,
        EnterMission,
        AcceptMission,
        Dispatch,
        MapStationView,
        TransferUnitsView,
        SaveGame,
        DeadStaffView,
        TutorialListView,
        StationOverview,
        PersonnelShop,
        VehicleShop,
        ToolShop,
        VehicleManage,
        PersonnelManage,
        VehicleOverview,
        VehiclePersonnel,
        VehicleTools,
        VehicleSlots,
        VehicleCustomize,
        VehicleRepair,
        VehiclePurchased,
        PersonnelHired,
        ConfirmVehicleRemove,
        ConfirmStaffRemove,
        ManageSelectedVehicle,
        ManageSelectedPersonnel
    }

    public delegate void GUIStateActivatedDelegate();

    public static event Action<Type, GUIStateActivatedDelegate> GUIStateActivatedEvent;
    public static event Action<Type, GUIStateActivatedDelegate> GUIStateDeactivatedEvent;

    private readonly Type _type;

    public GUIState(Type type) {
        _type = type;
    }

    public static GUIState CreateGUIState(Type type) {
        return new GUIState(type);
    }

    public Type StateType {
        get {
            return _type;
        }
    }

    public void Activate() {
        Raise(GUIStateActivatedEvent, null);
    }

    /// <summary>
    /// The continuation runs once: from a listener that calls it, else after the listeners.
    /// </summary>
    public void Deactivate(GUIStateActivatedDelegate deactivated) {
        Raise(GUIStateDeactivatedEvent, deactivated);
    }

    private void Raise(Action<Type, GUIStateActivatedDelegate> stateEvent, GUIStateActivatedDelegate continuation) {
        bool called = false;
        GUIStateActivatedDelegate once = () => {
            if (called) {
                return;
            }

            called = true;
            if (continuation != null) {
                continuation();
            }
        };

        if (stateEvent != null) {
            stateEvent(_type, once);
        }

        once();
    }
}
