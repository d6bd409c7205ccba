/*
 * Drives the game's top-level flow: startup through Program.Main, switches between game states and
 * between GUI states, and saving and loading both through AppManager.SaveLoadSystem and through
 * the save and load screens. The constructor starts a TestWorld for each test. Handlers that a
 * test attaches to static events are recorded as undo actions in _cleanUp, and Dispose runs them,
 * because those events outlive the test instance. Most steps request a change and then run a few
 * Host.Step frames before asserting, since state and level changes complete over frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Fragment;
using Fragment.R2.GUI;
using SaveGameSystem;
using UnityEngine;
using Xunit;

public class GameFlowTests : IDisposable
{
    /// <summary>
    /// Holds undo actions, mostly event unsubscriptions, which Dispose runs in the order they were
    /// added.
    /// </summary>
    readonly List<Action> _cleanUp = new List<Action>();

    public GameFlowTests()
    {
        TestWorld.Start();
    }

    public void Dispose()
    {
        // xUnit calls Dispose after each test. Without this, handlers from finished tests would
        // stay attached to static events and keep writing into their lists.
        _cleanUp.ForEach(a => a());
    }

    static GameStateControl Control { get { return MonoSingleton<GameStateControl>.Instance; } }

    void GoToMap()
    {
        // The switch completes over frames, so three steps pass before callers look for the map's
        // state object.
        Control.SetStateByType(GameState.Type.Map);
        Host.Step(3);
    }

    [Fact]
    public void StartBuildsMenuStatesAndServices()
    {
        // Discards the world the constructor started so that Program.Main builds everything
        // itself. The prefs are set beforehand because the last two asserts expect startup to
        // apply them.
        TestWorld.Reset();
        PlayerPrefs.SetInt("QUALITY_LEVEL", 1);
        PlayerPrefs.SetFloat("AUDIO_LEVEL_MASTER", 0.5f);

        Assert.Equal(0, Program.Main(new[] { "3" }));

        Assert.Equal(5, Control.GetStates().Length);
        Assert.Equal(GameState.Type.MainMenu, Control.CurrentState.StateType);
        var services = Toolkit.GetChildren(Config.GetSystemObjectsParent().gameObject).Select(g => g.name).ToList();
        // xUnit's Subset takes the superset first, so all four named services must be present, and
        // other children may exist as well.
        Assert.Subset(new HashSet<string>(services), new HashSet<string> { "GameStateControl", "DetectQuit", "GameManager", "TaskRunner" });
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(0.5f, AudioListener.volume);
    }

    [Fact]
    public void SwitchesGameAndGuiStates()
    {
        var changes = new List<GameState.Type>();
        var subscription = AppManager.EventAggregator.Subscribe<StateChangedMessage>(m => changes.Add(m.NewState));
        _cleanUp.Add(subscription.Dispose);
        // Taken before leaving the menu, so that the check afterwards can show that this object
        // was destroyed.
        GameObject menu = StateObjectHolder.GetStateObject(GameState.Type.MainMenu);

        GoToMap();

        // Uses == so that a destroyed Unity object counts as null.
        Assert.True(menu == null);
        GameObject map = StateObjectHolder.GetStateObject(GameState.Type.Map);
        Assert.NotNull(map);
        Assert.Equal(GameState.Type.Map, Control.CurrentState.StateType);
        Assert.False(AppManager.Time.MapTime.IsPaused);
        // On the map, map time runs and mission time is paused; this is the pause that FireTests
        // clears in its constructor.
        Assert.True(AppManager.Time.MissionTime.IsPaused);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(LevelLoader)));
        Assert.Equal(new[] { GameState.Type.Map }, changes);

        var guiEvents = new List<string>();
        Action<GUIState.Type, GUIState.GUIStateActivatedDelegate> activated = (t, d) => guiEvents.Add("+" + t);
        Action<GUIState.Type, GUIState.GUIStateActivatedDelegate> deactivated = (t, d) => guiEvents.Add("-" + t);
        GUIState.GUIStateActivatedEvent += activated;
        GUIState.GUIStateDeactivatedEvent += deactivated;
        _cleanUp.Add(() => GUIState.GUIStateActivatedEvent -= activated);
        _cleanUp.Add(() => GUIState.GUIStateDeactivatedEvent -= deactivated);
        Control.CurrentState.SetStateByType(GUIState.Type.SaveGame);
        Control.CurrentState.SetStateByType(GUIState.Type.LoadGame);
        // The event order shows that a GUI state change deactivates the previous state before it
        // activates the next. The first change has no deactivation because no GUI state was active
        // before it.
        Assert.Equal(new[] { "+SaveGame", "-SaveGame", "+LoadGame" }, guiEvents);

        Control.SetStateByType(GameState.Type.LevelSelection);
        // No frame passes here, so this only shows that the request does not change the state at
        // once.
        Assert.Equal(GameState.Type.Map, Control.CurrentState.StateType);

        Control.SetStateByType(GameState.Type.Station);
        Host.Step();
        // Entering the station is expected to autosave within one frame, with AUTOSAVE as the
        // header description.
        Assert.Equal("AUTOSAVE", SaveSystem.Manager.GetHeader(SaveSlot.Autosave).Description);

        Control.SetStateByType(GameState.Type.MainMenu);
        Host.Step(3);
        Assert.Equal(GameState.Type.MainMenu, StateObjectHolder.ActiveGameState);
        Assert.NotNull(StateObjectHolder.GetStateObject(GameState.Type.MainMenu));
        // Unlike the menu earlier, which was destroyed when it was left, the map object is kept
        // and only deactivated.
        Assert.False(map.activeSelf);

        bool loaded = false;
        // RegisterScene gives Host a factory for the LevelSelection scene, so that LoadLevel has
        // something to load and can call its completion callback within three steps.
        Host.RegisterScene("LevelSelection", () => new GameObject("LevelSelection"));
        AppManager.LoadLevel(SceneConfig.Scene.LevelSelection, () => loaded = true);
        Host.Step(3);
        Assert.True(loaded);
    }

    [Fact]
    public void SavesAndLoadsFromTheGame()
    {
        var indicator = new GameObject("Indicator");
        var label = indicator.AddComponent<UILabel>();
        indicator.AddComponent<SaveStatusIndicator>().MessageLabel = label;
        var loadingSeen = new List<bool>();
        int saves = 0;
        // Records the loading flag at the moment LoadStarted fires. The single true recorded below
        // means the flag is already set when the event is raised.
        SaveSystem.SaveSystemEventHandler onLoad = s => loadingSeen.Add(AppManager.IsLoadingSave);
        SaveSystem.SaveSystemEventHandler onSave = s => saves++;
        SaveSystem.LoadStarted += onLoad;
        SaveSystem.SaveStarted += onSave;
        _cleanUp.Add(() => SaveSystem.LoadStarted -= onLoad);
        _cleanUp.Add(() => SaveSystem.SaveStarted -= onSave);

        PlayerData data = AppManager.Game.CurrentPlayerData;
        Firefighter firefighter = data.PlayerStaff.OfType<Firefighter>().First();
        firefighter.ApplyTalent(new USARTraining());
        StaffStats stats = firefighter.Stats;
        Assert.True(AppManager.SaveLoadSystem.Save("mine", 2));
        Host.Step();
        // The firefighter is dismissed only after the save, so the load below has to bring it back
        // from the file.
        data.DismissStaff(firefighter);
        Assert.Equal("mine", SaveSystem.Manager.GetHeader(2).Description);
        Assert.Equal("Game saved", label.text);
        Host.Step(70);
        // The status label is expected to hide itself within 70 steps of the save.
        Assert.False(label.enabled);

        AppManager.SaveLoadSystem.Load(2);
        Host.Step(3);
        Assert.Equal(new[] { true }, loadingSeen);
        Assert.False(AppManager.IsLoadingSave);
        // After a load the slot to load is reset to the DontLoadSave sentinel.
        Assert.Equal(AppManager.DontLoadSave, AppManager.SaveSlotToLoad);
        Assert.NotNull(StateObjectHolder.GetStateObject(GameState.Type.Map));
        Assert.Equal("Game loaded", label.text);
        Assert.True(label.enabled);
        PlayerData restored = AppManager.Game.CurrentPlayerData;
        Firefighter back = restored.PlayerStaff.OfType<Firefighter>().Single();
        // Compared with Equals against the stats read before the save.
        Assert.Equal(stats, back.Stats);
        Assert.IsType<USARTraining>(back.Talents.Single());
        Assert.Contains(back, Station.GetStationById(1).GetStaffAtThisStation());
        Assert.Equal(data.PlayerVehicles.Length, restored.PlayerVehicles.Length);

        AppManager.SaveLoadSystem.Save("auto", SaveSlot.Autosave);
        // The counter is cleared between the save and the load, so the zero below shows that
        // loading triggered no save, while the count of two shows that loading from the autosave
        // slot still raised LoadStarted.
        saves = 0;
        AppManager.SaveLoadSystem.Load(SaveSlot.Autosave);
        Assert.Equal(0, saves);
        Assert.Equal(2, loadingSeen.Count);

        string file = Path.Combine(Config.GetSaveGamePath(), "savegame2.save");
        // The capture group keeps the prefix and ${1} writes it back, so for example "_stations",
        // "Id": 1 becomes "_stations", "Id": 999, an Id the test expects the load to reject by
        // throwing.
        File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "(\"_stations\",\\s*\"Id\": )\\d+", "${1}999"));
        Assert.ThrowsAny<Exception>(() => AppManager.SaveLoadSystem.Load(2));
        Host.Step();
        Assert.Equal("Loading failed", label.text);
        Assert.False(AppManager.IsLoadingSave);
    }

    /// <summary>
    /// Builds the view inactive and wires AcceptButton and SaveList before activating it, so
    /// whatever the view does on activation already sees both. SaveList is set by reflection
    /// because it is a field of T, not of PauseMenuSubView; if T has no such field, GetField gives
    /// null and SetValue throws.
    /// </summary>
    static T AddView<T>(out SaveListGUIView list, out UIButton accept) where T : PauseMenuSubView
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var listObject = new GameObject("List");
        listObject.transform.parent = go.transform;
        list = listObject.AddComponent<SaveListGUIView>();
        var acceptObject = new GameObject("Accept");
        acceptObject.transform.parent = go.transform;
        accept = acceptObject.AddComponent<UIButton>();
        T view = go.AddComponent<T>();
        view.AcceptButton = accept;
        typeof(T).GetField("SaveList").SetValue(view, list);
        go.SetActive(true);
        return view;
    }

    static SaveSlotGUIItem Item(SaveListGUIView list, int slot)
    {
        // First throws when the list has no item for the slot.
        return list.GetComponentsInChildren<SaveSlotGUIItem>().First(i => i.Slot == slot);
    }

    [Fact]
    public void SaveAndLoadScreens()
    {
        GoToMap();
        SaveListGUIView list;
        UIButton accept;
        SaveGameGUIView save = AddView<SaveGameGUIView>(out list, out accept);
        // The save screen offers no item for the autosave slot.
        Assert.DoesNotContain(list.GetComponentsInChildren<SaveSlotGUIItem>(), i => i.Slot == SaveSlot.Autosave);

        Item(list, 1).SendMessage("OnClick");
        accept.SendMessage("OnClick");
        // No prompt comes up in between, and the save takes New save as its description.
        Assert.Equal("New save", SaveSystem.Manager.GetHeader(1).Description);

        save.gameObject.SetActive(true);
        Item(list, 1).SendMessage("OnClick");
        Item(list, 1).Description = "second";
        accept.SendMessage("OnClick");
        var prompt = (ConfirmPrompt)UnityEngine.Object.FindObjectOfType(typeof(ConfirmPrompt));
        Assert.Equal("Overwrite save?", prompt.Title);
        // Until the prompt is answered, the old header remains.
        Assert.Equal("New save", SaveSystem.Manager.GetHeader(1).Description);
        prompt.Answer(ConfirmPrompt.Response.Confirm);
        Assert.Equal("second", SaveSystem.Manager.GetHeader(1).Description);

        bool loadStarted = false;
        SaveSystem.SaveSystemEventHandler onLoad = s => loadStarted = true;
        SaveSystem.LoadStarted += onLoad;
        _cleanUp.Add(() => SaveSystem.LoadStarted -= onLoad);
        AddView<LoadGameGUIView>(out list, out accept);
        Item(list, 3).SendMessage("OnClick");
        // Selecting slot 3 leaves accept disabled, while slot 1, which was saved above, enables
        // it.
        Assert.False(accept.isEnabled);
        Item(list, 1).SendMessage("OnClick");
        Assert.True(accept.isEnabled);
        accept.SendMessage("OnClick");
        Assert.True(loadStarted);
    }
}
