/*
 * Base class for the game's top-level states. Constructing any subclass registers the instance in
 * a static list that GetStateByType searches, then runs InitState, which sets the type through
 * SetType, and then InitSubstates, which fills the state's own list of GUI substates. Switching
 * substates goes through ChangeState: a valid current substate is asked to deactivate and is given
 * ActivateNextState, which activates the stored next substate. Deactivate resets global time,
 * shuts the current substate, destroys the state's scene objects unless KeepInMemory is true, and
 * then runs the controller's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Idea: All states are introduced within the GameState
/// </summary>
public abstract class GameState : IStateful<GUIState> {
    public enum Type {
        None,
        LevelSelection,
        MainMenu,
        Loading,
        Map,
        Mission,
        Station
    };

    private GUIState _currentState;
    private GUIState _nextState;

    public event Action<GUIState> StateChanged;

    protected abstract void InitState();
    protected abstract void InitSubstates();

    public static void AddState(GameState state) {
        _allGameStates.AddUnique(state);
    }

    private static List<GameState> _allGameStates = new List<GameState>();

    /// <summary>
    /// Returns the first registered state of that type, or null. Every GameState that is
    /// constructed is in this list, not only the ones the controller keeps.
    /// </summary>
    public static GameState GetStateByType(Type stateType) {
        foreach (GameState existingGameState in _allGameStates) {
            if (existingGameState.StateType == stateType) {
                return existingGameState;
            }
        }
        return null;
    }

    /// <summary>
    /// Registration happens before InitState, so the state's type is still None when it enters the
    /// static list.
    /// </summary>
    protected GameState() {
        AddStateToList();
        InitState();
        InitSubstates();
    }

    /// <summary>
    /// Deactivate calls this, so every exit leaves main and real time unpaused and at scale 1 for
    /// the next state.
    /// </summary>
    protected virtual void RestoreTimes() {
        AppManager.Time.MainTime.IsPaused = false;
        AppManager.Time.RealTime.IsPaused = false;
        AppManager.Time.MainTime.TimeScale = 1f;
        AppManager.Time.RealTime.TimeScale = 1f;
    }

    protected virtual void SetStateTimes() {}

    private void AddStateToList() {
        AddState(this);
    }

    /// <summary>
    /// Created on first use by InitStateList, which every accessor calls first, so substates can be
    /// added from InitState while the object is still being constructed.
    /// </summary>
    private List<GUIState> _guiStates;
    private Type _type;

    protected void SetType(Type type) {
        _type = type;
    }

    public GUIState[] GetStates() {
        InitStateList();

        return _guiStates.ToArray();
    }

    protected void AddState(GUIState state) {
        InitStateList();

        _guiStates.AddUnique(state);
    }

    protected bool RemoveState(GUIState state) {
        InitStateList();

        return _guiStates.Remove(state);
    }

    protected void ClearStates() {
        InitStateList();

        _guiStates.Clear();
    }

    protected void CreateNewState(GUIState.Type stateType) {
        var state = GUIState.CreateGUIState(stateType);
        AddState(state);
    }

    private void InitStateList() {
        if (_guiStates == null) {
            _guiStates = new List<GUIState>();
        }
    }

    public GUIState CurrentState {
        get {
            return _currentState;
        }
        set {
            ChangeState(value);
        }
    }

    public Type StateType {
        get {
            return _type;
        }
    }

    private bool _keepInMemory = false;
    public virtual bool KeepInMemory {
        get {
            return _keepInMemory;
        }

        set {
            _keepInMemory = value;
        }
    }

    public virtual void Activate() {
        Debug.Log("Activating the state " + _type);
        SetStateTimes();
    }

    /// <summary>
    /// The callback runs synchronously at the end, so the controller's next state is already
    /// current when this returns.
    /// </summary>
    public void Deactivate(GameStateControl.ActivateNextStateDelegate activateNextState) {
        RestoreTimes();
        Debug.Log("Deactivating the state " + _type);

        if (IsValidState(CurrentState)) {
            CurrentState.Deactivate(null);
        }

        if (!KeepInMemory) {
            StateObjectHolder.DestroyObjectsRelatedToState(StateType);
        }

        activateNextState();
    }

    #region GUIState Functions


    public void SetStateByType(GUIState.Type type) {
        var foundState = Array.Find(GetStates(),
                                    existingState => existingState.StateType == type);

        if (foundState != null) {
            CurrentState = foundState;
        }
    }

    /// <summary>
    /// For example, when moving from a valid LoadGame substate to Options, LoadGame.Deactivate
    /// receives ActivateNextState as its callback; when the current substate is null or None,
    /// Options is activated at once.
    /// </summary>
    private void ChangeState(GUIState nextState) {
        if (IsValidState(CurrentState)) {
            _nextState = nextState;
            CurrentState.Deactivate(ActivateNextState);
        } else {
            ActivateState(nextState);
        }

    }

    private void ActivateNextState() {
        ActivateState(_nextState);
        _nextState = null;
    }

    protected virtual void ActivateState(GUIState state) {
        _currentState = state;
        state.Activate();
    }

    /// <summary>
    /// A substate of type None, or one that is not in this state's list, counts as no current
    /// substate, so switching away from it skips deactivation.
    /// </summary>
    private bool IsValidState(GUIState state) {
        return state != null &&
               state.StateType != GUIState.Type.None &&
                Array.Exists(GetStates(), availableState => state == availableState);

    }

    #endregion
}
