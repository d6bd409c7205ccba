/*
 * Mission game state. Activation runs mission time and pauses map time, it has no GUI substates,
 * and its scene objects are destroyed when it is left because it is not kept in memory.
 */
using UnityEngine;
using System;

public class MissionGameState : GameState {

    // ----- CONSTRUCTORS -----
    public MissionGameState() {
    }

    protected override void SetStateTimes() {
        AppManager.Time.MissionTime.IsPaused = false;
        AppManager.Time.MapTime.IsPaused = true;
    }

    // ----- PROTECTED METHODS -----
    protected override void InitState() {
        SetType(Type.Mission);
    }

    protected override void InitSubstates() {
    }

    public override void Activate() {
        base.Activate();
    }

    private void StateLoadingReady() {
    }

    public override bool KeepInMemory{
        get {
            return false;
        }
    }

}
