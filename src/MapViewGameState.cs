/*
 * Map game state. On activation it pauses mission time and runs map time, it offers the map's GUI
 * substates, and it stays in memory so its objects survive a switch to another state.
 */
using UnityEngine;
using System;

public class MapViewGameState : GameState {

    // ----- CONSTRUCTORS -----
    public MapViewGameState() {
    }

    // ----- PROTECTED METHODS -----
    protected override void InitState() {
        SetType(Type.Map);
    }

    protected override void SetStateTimes() {
        AppManager.Time.MissionTime.IsPaused = true;
        AppManager.Time.MapTime.IsPaused = false;
    }

    protected override void InitSubstates() {
        CreateNewState(GUIState.Type.EnterMission);
        CreateNewState(GUIState.Type.AcceptMission);
        CreateNewState(GUIState.Type.Dispatch);
        CreateNewState(GUIState.Type.MapStationView);
        CreateNewState(GUIState.Type.TransferUnitsView);
        CreateNewState(GUIState.Type.SaveGame);
        CreateNewState(GUIState.Type.LoadGame);
        CreateNewState(GUIState.Type.Options);
        CreateNewState(GUIState.Type.DeadStaffView);
        CreateNewState(GUIState.Type.TutorialListView);
        // The None substate stands for no open view, and IsValidState treats it as having no
        // current substate.
        CreateNewState(GUIState.Type.None);
    }

    public override bool KeepInMemory{
        get {
            return true;
        }
    }

}
