/*
 * Singleton that owns the top-level game states and drives transitions between them. Init parents
 * it under the system objects, builds five states and listens for
 * StateObjectHolder.StateActivated. ChangeState can autosave, then deactivates the current state,
 * whose callback makes the next state current. It then loads that state's scene unless its objects
 * are still in memory, frees unused assets and publishes a StateChangedMessage. When no valid
 * state is current, it adopts the state that the active scene's object holder reports.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// Idea: Class that controls transitions between game states
/// </summary>
public class GameStateControl : MonoSingleton<GameStateControl>, IStateful<GameState> {
    public delegate void ActivateNextStateDelegate();

    private GameState _currentState;
    private GameState _nextState;
    private List<GameState> _gameStates;

    public event Action<GameState> StateChanged;

    protected override void Init() {
        SetParent();
        InitStates();
        RegisterEventListeners();
    }

    private void SetParent() {
        transform.parent = Config.GetSystemObjectsParent();
    }

    private void InitStates() {
        if (_gameStates == null) {
            _gameStates = new List<GameState>();
        }

        SetupGameStates();

        // When nothing valid is current yet, the state is taken from the type the active
        // StateObjectHolder reports.
        if (!IsValidState(_currentState)) {
            _currentState = GameState.GetStateByType(StateObjectHolder.ActiveGameState);
        }
    }

    private void SetupGameStates() {
        AddState(new MainMenuGameState());
        AddState(new LoadingGameState());
        AddState(new MapViewGameState());
        AddState(new MissionGameState());
        AddState(new StationViewGameState());
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        UnregisterEventListeners();
    }

    private void RegisterEventListeners() {
        StateObjectHolder.StateActivated += HandleStateActivated;
    }

    private void UnregisterEventListeners() {
        StateObjectHolder.StateActivated -= HandleStateActivated;
    }

    public GameState[] GetStates() {
        return _gameStates.ToArray();
    }

    public GameState CurrentState {
        get {
            return _currentState;
        }
    }

    public void SetStateByType(GameState.Type type) {
        var foundState = Array.Find(GetStates(),
                                    existingState => existingState.StateType == type);

        if (foundState != null) {
            // Leaving the map or the station requests an autosave; this reads _currentState, so a
            // current state must already be set.
            var autoSave = _currentState.StateType == GameState.Type.Map ||
                           _currentState.StateType == GameState.Type.Station;

            ChangeState(foundState, autoSave);
        }
    }

    public bool AddState(GameState state) {
        return _gameStates.AddUnique(state);
    }

    public bool RemoveState(GameState state) {
        return _gameStates.Remove(state);
    }

    public void RemoveAllStates() {
        _gameStates.Clear();
    }

    public void ChangeState(GameState nextState, bool autosave = false) {
        if (IsValidState(CurrentState)) {
            // The save is skipped while the autosave slot itself is being loaded, so loading it
            // does not overwrite it first.
            if (autosave && (!AppManager.IsLoadingSave || AppManager.SaveSlotToLoad != SaveSlot.Autosave)) {
                AppManager.SaveLoadSystem.Save("AUTOSAVE", SaveSlot.Autosave);
            }

            _nextState = nextState;
            // GameState.Deactivate calls ActivateNextState before it returns, so from here on
            // CurrentState is the next state.
            CurrentState.Deactivate(ActivateNextState);
        } else {
            ActivateState(nextState);
        }

        // A state whose objects are still in memory needs no scene load; HandleStateActivated only
        // changes anything if the current state is invalid.
        if (!StateObjectHolder.IsStateInMemory(CurrentState.StateType)) {
            AppManager.LoadLevel(SceneConfig.GetSceneByState(CurrentState.StateType));
        } else {
            HandleStateActivated(CurrentState.StateType);
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();

        // The message carries nextState's type, so nextState must not be null.
        AppManager.EventAggregator.Publish(new Fragment.StateChangedMessage(nextState.StateType));
    }

    private void ActivateNextState() {
        ActivateState(_nextState);
        _nextState = null;
    }

    private void ActivateState(GameState state) {
        _currentState = state;
        CurrentState.Activate();
    }

    private bool IsValidState(GameState state) {
        return state != null && _gameStates.Contains(state);
    }

    private void HandleStateActivated(GameState.Type state) {
        if (!IsValidState(CurrentState)) {
            _currentState = GameState.GetStateByType(state);
        }
    }
}
