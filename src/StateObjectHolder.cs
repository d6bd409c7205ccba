/*
 * Base behaviour for the root object of one game state's scene content. On Awake it publishes its
 * state as the active one, subscribes to state-change messages, and lets the subclass initialise.
 * It then registers its GameObject in a static table keyed by state and finally asks the subclass
 * to add its units. All holders share that table, which keeps at most one object per state, and
 * static helpers look up, destroy or clear those objects. Managers added by subclasses are cleaned
 * up when the holder is destroyed, and a state-change message shows the holder only while its own
 * state is the new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class StateObjectHolder : MonoBehaviour {
    public Dictionary<string, GameObject> UnitMediatorMapping = new Dictionary<string, GameObject>();

    private Transform _stateRelatedObjectParent;
    private Fragment.ISubscription<Fragment.StateChangedMessage> _stateChangedSubscription;

    private readonly List<IManager> _managers = new List<IManager>();
    /// <summary>
    /// Shared by all holders. The first object registered for a state stays until it is removed,
    /// and later registrations for that state are rejected.
    /// </summary>
    private static Dictionary<GameState.Type, GameObject> _gameStateObjects = new Dictionary<GameState.Type, GameObject>(new StateTypeComparer());

    /// <summary>
    /// Raised with the holder's state. During creation it fires twice in Awake and again in
    /// OnEnable, so a listener can receive the same state several times.
    /// </summary>
    public static event Action<GameState.Type> StateActivated;

    public abstract GameState.Type CurrentGameState { get; }

    protected abstract void InitObjectHolder();
    protected abstract void AfterInitActions();
    protected abstract void AddUnits();
    protected abstract IMediator CreateMediator(Fragment.IModel model);
    public abstract IMediator GetMediator(Fragment.IModel model);

    private static bool AddToDictionary(GameState.Type state, GameObject stateObjects) {
        if (_gameStateObjects.ContainsKey(state))
            return false;

        _gameStateObjects.Add(state, stateObjects);
        return true;
    }

    private static bool RemoveFromDictionary(GameState.Type state) {
        return _gameStateObjects.Remove(state);
    }

    /// <summary>
    /// Written by every holder in Awake and OnEnable, so the most recently enabled holder decides
    /// which state object the static getters return.
    /// </summary>
    public static GameState.Type ActiveGameState { get; set; }

    public static GameObject GetStateObject(GameState.Type state) {
        return _gameStateObjects.ContainsKey(state) ? _gameStateObjects[state] : null;
    }

    public static GameObject GetActiveStateObject() {
        return GetStateObject(ActiveGameState);
    }

    public static bool DestroyObjectsRelatedToState(GameState.Type state) {
        if (_gameStateObjects.ContainsKey(state)) {
            Destroy(_gameStateObjects[state]);
            return _gameStateObjects.Remove(state);
        }

        return false;
    }

    public static bool IsStateInMemory(GameState.Type state) {
        return _gameStateObjects.ContainsKey(state);
    }

    /// <summary>
    /// Unity defers Destroy, but the table is emptied at once, so each destroyed holder later finds
    /// no entry of its own in DeleteObjects.
    /// </summary>
    public static void ClearAllStateObjects() {
        foreach (KeyValuePair<GameState.Type, GameObject> pair in _gameStateObjects) Destroy(pair.Value);

        _gameStateObjects.Clear();
    }

    public static StateObjectHolder GetActiveStateObjectHolder() {
        GameObject g = GetStateObject(ActiveGameState);

        if (g != null) {
            return g.GetComponent<StateObjectHolder>();
        }

        return null;
    }

    public static Transform GetStateObjectParent() {

        StateObjectHolder holder = GetActiveStateObjectHolder();
        if (holder != null) {
            return holder.GetStateRelatedObjectParent();
        }

        return null;
    }

    /// <summary>
    /// Order matters here. InitObjectHolder runs before the object is registered and before
    /// AddUnits, so whatever the subclass sets up there already exists when AddUnits runs through
    /// AreAllInitializationsDone.
    /// </summary>
    protected virtual void Awake() {
        SetActiveGameState();
        RegisterEventListeners();
        InitObjectHolder();
        AddObjects();
        Notify();

        AreAllInitializationsDone();
    }

    protected virtual void OnEnable() {
        SetActiveGameState();
    }

    protected virtual void OnDestroy() {
        UnregisterEventListeners();
        DeleteObjects();
        CleanUpManagers();
    }

    private void SetActiveGameState() {
        ActiveGameState = CurrentGameState;
        Notify();

        GameStateControl control = MonoSingleton<GameStateControl>.Instance;
    }

    protected void AddManager(IManager manager) {
        _managers.Add(manager);
    }

    protected bool RemoveManager(IManager manager) {
        if (_managers.Remove(manager)) {
            manager.CleanUp();
            return true;
        }

        return false;
    }

    /// <summary>
    /// The list is not cleared, so each call reaches every manager again.
    /// </summary>
    protected void CleanUpManagers() {
        foreach (IManager o in _managers) {
            o.CleanUp();
        }
    }

    /// <summary>
    /// Created lazily as a child at zero local position and unit scale. Unity's null check also
    /// recreates it if the child has been destroyed.
    /// </summary>
    public virtual Transform GetStateRelatedObjectParent() {
        if (_stateRelatedObjectParent == null) {
            GameObject parent = new GameObject("StateRelatedObjectParent");
            _stateRelatedObjectParent = parent.transform;
            _stateRelatedObjectParent.parent = transform;
            _stateRelatedObjectParent.localPosition = Vector3.zero;
            _stateRelatedObjectParent.localScale = Vector3.one;
        }

        return _stateRelatedObjectParent;
    }

    private void Notify() {
        if (StateActivated != null)
            StateActivated.Invoke(CurrentGameState);
    }

    private void AddObjects() {
        if (!AddToDictionary(CurrentGameState, gameObject)) {
            Debug.LogError("There is already objects registered to the state " + CurrentGameState);
        }
    }

    private void DeleteObjects() {
        // A rejected duplicate leaves the registered holder's entry in place.
        if (GetStateObject(CurrentGameState) == gameObject)
            RemoveFromDictionary(CurrentGameState);
    }

    protected virtual void RegisterEventListeners() {
        _stateChangedSubscription = AppManager.EventAggregator.Subscribe<Fragment.StateChangedMessage>(HandleStateChanged, false);
    }

    protected virtual void UnregisterEventListeners() {
        AppManager.EventAggregator.UnSubscribe(_stateChangedSubscription);
    }

    /// <summary>
    /// Shows this holder only when the new state is its own and hides it otherwise. Reactivation
    /// also triggers OnEnable and its active-state update.
    /// </summary>
    private void HandleStateChanged(Fragment.StateChangedMessage message) {
        gameObject.SetActive(CurrentGameState == message.NewState);
    }

    /// <summary>
    /// Matches the exact runtime type, so a manager of a derived type is not returned for its base
    /// type. Yields null when nothing matches.
    /// </summary>
    public T GetManager<T>() where T : class, IManager {
        return _managers.Find(manager => {
            return manager.GetType() == typeof(T);
        }) as T;
    }

    public virtual void AreAllInitializationsDone() {
        AddUnits();
    }

    public virtual void InitDone(SpawnPoint spawnpoint) {}

    /// <summary>
    /// Compares states by value and hashes them by their underlying integer.
    /// </summary>
    private class StateTypeComparer : IEqualityComparer<GameState.Type> {
        public bool Equals(GameState.Type x, GameState.Type y) {
            return x == y;
        }

        public int GetHashCode(GameState.Type obj) {
            return (int)obj;
        }
    }
}
