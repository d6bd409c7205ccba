/*
 * Lazily creates and caches the shared game services, and offers static helpers for level and
 * save-slot loading. Services that are MonoBehaviours (GameManager, TaskRunner) are each created
 * on a new GameObject under the system-objects parent. The other services are created with new on
 * first access. Init forces every service to exist, restores graphics and audio settings and
 * initializes the save status indicator. LoadLevel stores the requested scene and callback for
 * GetLoadLevelData and then loads the "Loading" scene additively. StartLoadingSave and
 * FinishLoadingSave bracket a save load by setting and clearing IsLoadingSave and SaveSlotToLoad.
 */
using System;
using Fragment;
using Fragment.R2;
using Fragment.R2.TimeControl;
using Fragment.Utility;
using UnityEngine;

/// <summary>
/// This is THE project wide static class for accessing the most common classes in R2.
/// Please use these references in every new part, or even better, refactor old code to reflect this change.
/// </summary>
public static class AppManager {
	/// <summary>
	/// Sentinel for SaveSlotToLoad meaning no slot is pending; FinishLoadingSave puts it back.
	/// </summary>
	public const int DontLoadSave = -1;

	/// <summary>
	/// Holds only the latest LoadLevel request, so a second call before it is read replaces the
	/// first.
	/// </summary>
	private static LoadLevelData _loadLevelData;

	public delegate void LevelLoadedDelegate();

	public struct LoadLevelData {
		public LoadLevelData(SceneConfig.Scene levelToLoad, LevelLoadedDelegate levelLoadedDelegate = null) {
			LevelToLoad = levelToLoad;
			LevelLoaded = levelLoadedDelegate;
		}

		public SceneConfig.Scene LevelToLoad { get; private set; }
		public LevelLoadedDelegate LevelLoaded { get; private set; }
	}

	public static int SaveSlotToLoad = DontLoadSave;
	public static bool IsLoadingSave { get; private set; }

	private static GameManager _gameManager;
	private static TaskRunner _taskRunner;

	private static IEventAggregator _eventAggregator;

	private static GameProgression _gameProgression;

	private static SaveLoadSystem _saveSystem;

	private static TimeControls _timeControls;
	private static DetectQuit _detectQuit;

	public static SaveLoadSystem SaveLoadSystem {
		get {
			_saveSystem = _saveSystem ?? new SaveLoadSystem();
			return _saveSystem;
		}
	}

	public static GameManager Game {
		get {
			// InstantiateSystemObject returns null while quitting, so the field stays null, this
			// getter returns null, and creation is retried on the next access.
			if (_gameManager == null) {
				_gameManager = InstantiateSystemObject<GameManager>();
			}

			return _gameManager;
		}
	}

	public static TaskRunner Runner {
		get {
			if (_taskRunner == null) {
				_taskRunner = InstantiateSystemObject<TaskRunner>();
			}

			return _taskRunner;
		}
	}

	public static IEventAggregator EventAggregator {
		get {
			if (_eventAggregator == null) {
				_eventAggregator = new EventAggregator();
			}

			return _eventAggregator;
		}
	}

	public static GameProgression CurrentProgression {
		get {
			if (_gameProgression == null) {
				_gameProgression = new GameProgression();
			}

			return _gameProgression;
		}
	}

	public static TimeControls Time {
		get {
			_timeControls = _timeControls ?? new TimeControls();
			return _timeControls;
		}
	}

	/// <remarks>
	/// This is OBLITATORY! This has to happen on GameScene.Awake()!
	/// </remarks>
	public static void Init() {
		// Each right-hand side is a lazy getter that creates the service if it is missing;
		// assigning it back stores the same reference.
		_gameManager = Game;
		_eventAggregator = EventAggregator;
		_taskRunner = Runner;
		_gameProgression = CurrentProgression;
		_saveSystem = SaveLoadSystem;
		// Unlike the lines above, this always builds a new TimeControls, so an instance that Time
		// handed out before Init is no longer the cached one.
		_timeControls = new TimeControls();

		GraphicsController.RestoreSettings();
		AudioSettingsManager.RestoreSettings();

		SaveStatusIndicator.Init();
	}

	public static void LoadLevel(SceneConfig.Scene scene, LevelLoadedDelegate levelLoaded = null) {
		_loadLevelData = new LoadLevelData(scene, levelLoaded);
		// Additive loading keeps the current scene loaded; the target scene is only stored in
		// _loadLevelData.
		Application.LoadLevelAdditive("Loading");
	}

	public static void StartLoadingSave(int slotToLoad) {
		IsLoadingSave = true;
		SaveSlotToLoad = slotToLoad;
		// The flags are set before the state change, so they already hold the slot when the Map
		// state is entered.
		MonoSingleton<GameStateControl>.Instance.SetStateByType(GameState.Type.Map);
	}

	public static void FinishLoadingSave() {
		SaveSlotToLoad = DontLoadSave;
		IsLoadingSave = false;
	}

	public static LoadLevelData GetLoadLevelData() {
		return _loadLevelData;
	}

	private static T InstantiateSystemObject<T>() where T : MonoBehaviour {
		// DetectQuit is created once, ahead of any system object, and while it reports quitting no
		// new GameObject is made.
		_detectQuit = _detectQuit ?? CreateGameObjectWithComponent<DetectQuit>();

		if (DetectQuit.IsQuitting)
			return null;

		return CreateGameObjectWithComponent<T>();
	}

	private static T CreateGameObjectWithComponent<T>() where T : MonoBehaviour {
		// The object is named after the component type and parented under the shared
		// system-objects parent.
		var go = new GameObject(typeof (T).Name) {
			transform = {parent = Config.GetSystemObjectsParent()}
		};
		return go.AddComponent<T>();
	}
}
