/*
 * Saves registered objects and static classes to numbered slots and restores them, with each
 * test's save folder in a fresh temporary directory. The constructor installs new save-system
 * parts and subscribes to the four save and load events, and Dispose unsubscribes, resets the
 * parts and deletes the folder. Tests build an object graph from the nested types, save it, change
 * or clear the live data, then restore and compare. _events records the order of events, and
 * _lastSaved keeps the last finished save so its stored data can be inspected. One test drives the
 * pause menu's save and load pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fragment.R2.GUI;
using SaveGameSystem;
using SaveGameSystem.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Saving to a slot and restoring from it, what is not saved, slot headers, errors and the
/// text dump. The save folder is a temporary directory.
/// </summary>
public class SaveGameTests : IDisposable
{
    #region Saved Types

    public enum Mood
    {
        Calm,
        Angry
    }

    public class Node
    {
        public string Name;
        public Node Next;
    }

    /// <summary>
    /// Used through MakeRoot, where First, Second and Nodes[0] all point to one Node and Missing is
    /// null, so restore must keep shared references and nulls.
    /// </summary>
    public class Root
    {
        public int Number;
        public float Ratio;
        public string Text;
        public Mood Mood;
        public Vector3 Position;
        public Node First;
        public Node Second;
        public Node Missing;
        public int[] Numbers;
        public List<Node> Nodes;
    }

    /// <summary>
    /// Registered through RegisterStaticsForSaving; tests overwrite these fields after saving and
    /// expect a restore to write the saved values back.
    /// </summary>
    public static class Counters
    {
        public static int Saves;
        public static string Label;
    }

    /// <summary>Stands in for Talent: its own fields are not saved.</summary>
    [SaveInstanceFields(Visibilities.None)]
    public class TalentBase
    {
        /// <summary>
        /// Left out of the save by the attribute above, so after restore it holds what the derived
        /// constructor passes, "Brave", not a name set later.
        /// </summary>
        string _name;

        public TalentBase(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    public class BraveTalent : TalentBase
    {
        public BraveTalent() : base("Brave")
        {
        }
    }

    /// <summary>
    /// The restore test writes 1 into Excluded and Transient before saving, yet expects 42 and 9
    /// back, the initializer values.
    /// </summary>
    public class Marked
    {
        public int Kept;
        [ExcludeFromSave] public int Excluded = 42;
        [NonSerialized] public int Transient = 9;
    }

    public class NotSaved
    {
    }

    /// <summary>
    /// Has no parameterless constructor; the restore test builds it through a factory method
    /// registered in the settings.
    /// </summary>
    public class Made
    {
        public int Value;

        public Made(string origin)
        {
        }
    }

    /// <summary>
    /// Each field holds a kind of value the restore test expects back as null or rebuilt: a type
    /// marked not to save, the same type behind object, a delegate and a GameObject.
    /// </summary>
    public class Holder
    {
        public TalentBase Talent;
        public Marked Marked;
        public NotSaved Skipped;
        public object SkippedAsObject;
        public Made Made;
        public Action Callback;
        public GameObject View;
    }

    /// <summary>
    /// A struct that holds a reference, for checking that references inside value types come back
    /// pointing at the restored object.
    /// </summary>
    public struct Pin
    {
        public string Label;
        public Node Target;
    }

    public class BaseRecord
    {
        /// <summary>
        /// Shares its name with the derived class's private field, so base and derived values, "b"
        /// and "d" in the test, must be stored apart.
        /// </summary>
        string _secret = "base";

        public string BaseSecret
        {
            get { return _secret; }
            set { _secret = value; }
        }
    }

    public class Record : BaseRecord
    {
        string _secret = "derived";
        public int? Maybe;
        public object Boxed;
        public Type Kind;
        /// <summary>
        /// Non-finite defaults, infinity and NaN, for checking that these values survive the round
        /// trip.
        /// </summary>
        public float Far = float.PositiveInfinity;
        public double Unknown = double.NaN;
        public DateTime When;
        public Guid Tag;
        public Pin Pin;
        public List<KeyValuePair<string, Node>> Pairs = new List<KeyValuePair<string, Node>>();
        public Dictionary<string, Node> ByName = new Dictionary<string, Node>();
        public Dictionary<Node, int> ByNode = new Dictionary<Node, int>();
        public HashSet<Node> Set = new HashSet<Node>();
        public Queue<int> Queue = new Queue<int>();
        public Stack<string> Stack = new Stack<string>();
        public LinkedList<Node> Linked = new LinkedList<Node>();
        public int[,] Grid;
        public Node[] Empty = new Node[0];

        public string Secret
        {
            get { return _secret; }
            set { _secret = value; }
        }
    }

    public static class Registry
    {
        /// <summary>
        /// Readonly, so a restore must refill this same list instance; the cycle test checks that
        /// the instance is kept.
        /// </summary>
        public static readonly List<Node> All = new List<Node>();
    }

    #endregion

    readonly string _folder;
    readonly List<string> _events = new List<string>();
    /// <summary>
    /// Set by OnSaveFinished, so after SaveGameToSlot it is the save just written, whose Data the
    /// tests read directly.
    /// </summary>
    SaveGame _lastSaved;

    public SaveGameTests()
    {
        Host.Reset();
        // A new folder per instance keeps slot files from one test out of the next, and Dispose
        // deletes it.
        _folder = Path.Combine(Path.GetTempPath(), "savegame-tests-" + Guid.NewGuid().ToString("N"));
        Host.PersistentDataPath = _folder;
        UseFreshSaveSystem();
        SaveSystem.SaveStarted += OnSaveStarted;
        SaveSystem.SaveFinished += OnSaveFinished;
        SaveSystem.LoadStarted += OnLoadStarted;
        SaveSystem.LoadFinished += OnLoadFinished;
    }

    public void Dispose()
    {
        SaveSystem.SaveStarted -= OnSaveStarted;
        SaveSystem.SaveFinished -= OnSaveFinished;
        SaveSystem.LoadStarted -= OnLoadStarted;
        SaveSystem.LoadFinished -= OnLoadFinished;
        UseFreshSaveSystem();
        Host.PersistentDataPath = null;
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }

    static void UseFreshSaveSystem()
    {
        // Replacing every SaveSystem part means that settings such as DontSaveType and factory
        // registrations made in one test do not carry into the next.
        SaveSystem.Settings = new SaveSettings();
        SaveSystem.Manager = new SaveManager();
        SaveSystem.Writer = new JsonSaveWriter();
        SaveSystem.DataCreator = new SaveDataCreator();
        SaveSystem.DataRestorer = new SaveDataRestorer();
        SaveSystem.HeaderFactory = new HeaderFactory();
        // SaveGame.ExceptionsEnabled is separate from SaveSystem.ExceptionsEnabled, which one test
        // turns off and back on.
        SaveGame.ExceptionsEnabled = true;
    }

    void OnSaveStarted(SaveGame save) { _events.Add("SaveStarted"); }
    void OnSaveFinished(SaveGame save) { _events.Add("SaveFinished"); _lastSaved = save; }
    void OnLoadStarted(SaveGame save) { _events.Add("LoadStarted"); }
    void OnLoadFinished(SaveGame save) { _events.Add("LoadFinished"); }

    static Root MakeRoot()
    {
        var shared = new Node {Name = "shared"};
        return new Root
        {
            Number = 7,
            Ratio = 0.25f,
            Text = "hello",
            Mood = Mood.Angry,
            Position = new Vector3(1, 2, 3),
            First = shared,
            Second = shared,
            Missing = null,
            Numbers = new[] {1, 2, 3},
            Nodes = new List<Node> {shared, new Node {Name = "other"}}
        };
    }

    [Fact]
    public void SavesAnObjectGraphToASlotAndRestoresIt()
    {
        var root = MakeRoot();
        Counters.Saves = 5;
        Counters.Label = "five";
        SaveSystem.RegisterObjectForSaving(root);
        SaveSystem.RegisterStaticsForSaving(typeof (Counters));

        Assert.True(SaveSystem.SaveGameToSlot(3, "first"));
        // Slot 3 is written as savegame3.save under the save-game path.
        Assert.True(File.Exists(Path.Combine(Config.GetSaveGamePath(), "savegame3.save")));

        // Overwriting the live values after saving makes the assertions below prove that the
        // values came from the slot.
        root.Number = 0;
        root.First.Name = "changed";
        root.Nodes.Clear();
        Counters.Saves = 0;
        Counters.Label = null;

        var save = SaveSystem.RestoreGameFromSlot(3);

        Assert.Equal("first", save.Description);
        var restored = save.GetObjects<Root>().Single();
        // Restore builds new objects rather than returning the registered instance.
        Assert.NotSame(root, restored);
        Assert.Equal(7, restored.Number);
        Assert.Equal(0.25f, restored.Ratio);
        Assert.Equal("hello", restored.Text);
        Assert.Equal(Mood.Angry, restored.Mood);
        Assert.Equal(new Vector3(1, 2, 3), restored.Position);
        Assert.Equal("shared", restored.First.Name);
        Assert.Same(restored.First, restored.Second);
        Assert.Null(restored.Missing);
        Assert.Equal(new[] {1, 2, 3}, restored.Numbers);
        Assert.Equal(2, restored.Nodes.Count);
        Assert.Same(restored.First, restored.Nodes[0]);
        Assert.Equal("other", restored.Nodes[1].Name);
        // The static fields are written back in place from the save.
        Assert.Equal(5, Counters.Saves);
        Assert.Equal("five", Counters.Label);
        // A save followed by a restore raises the four events in this order, with nothing else in
        // between.
        Assert.Equal(new[] {"SaveStarted", "SaveFinished", "LoadStarted", "LoadFinished"}, _events);
    }

    [Fact]
    public void LeavesOutExcludedAndSkippedMembersAndBuildsWithFactoriesAndConstructors()
    {
        int factoryCalls = 0;
        SaveSystem.Settings.DontSaveType(typeof (NotSaved));
        SaveSystem.Settings.RegisterFactoryMethod(typeof (Made), () =>
        {
            factoryCalls++;
            return new Made("factory");
        });
        var talent = new BraveTalent {Name = "Renamed"};
        var holder = new Holder
        {
            Talent = talent,
            Marked = new Marked {Kept = 5, Excluded = 1, Transient = 1},
            Skipped = new NotSaved(),
            SkippedAsObject = new NotSaved(),
            Made = new Made("test") {Value = 11},
            Callback = () => { },
            View = new GameObject("view")
        };
        SaveSystem.RegisterObjectForSaving(holder);

        Assert.True(SaveSystem.SaveGameToSlot(1));
        // The type marked with DontSaveType gets no entry in the saved data at all.
        Assert.DoesNotContain(_lastSaved.Data, d => d.StoredObjectType == typeof (NotSaved));
        var save = SaveSystem.RestoreGameFromSlot(1);

        var restored = save.GetObjects<Holder>().Single();
        Assert.IsType<BraveTalent>(restored.Talent);
        // "Renamed" is lost because the base class fields are not saved; the restored talent
        // carries its constructor's name.
        Assert.Equal("Brave", restored.Talent.Name);
        Assert.Equal(5, restored.Marked.Kept);
        Assert.Equal(42, restored.Marked.Excluded);
        Assert.Equal(9, restored.Marked.Transient);
        Assert.Null(restored.Skipped);
        Assert.Null(restored.SkippedAsObject);
        Assert.Null(restored.Callback);
        Assert.Null(restored.View);
        Assert.Equal(11, restored.Made.Value);
        // One factory call shows that Made was built once, during the restore; the
        // constructor-built instance in the holder was never passed to the factory.
        Assert.Equal(1, factoryCalls);
    }

    [Fact]
    public void ListsTenSlotHeadersWithTheAutosaveInSlotZero()
    {
        SaveSystem.RegisterObjectForSaving(new Node {Name = "n"});
        // One second back, so a header time stamp that keeps only whole seconds still falls in
        // range.
        var before = DateTime.Now.AddSeconds(-1);
        Assert.True(SaveSystem.SaveGameToSlot(0, "auto"));
        Assert.True(SaveSystem.SaveGameToSlot(2, "second"));
        var manager = (SaveManager) SaveSystem.Manager;

        var headers = manager.Headers;

        // The headers list always has ten entries; empty slots hold null, so only indices 0 and 2
        // are filled here.
        Assert.Equal(10, headers.Count);
        // Slot 0 is written as autosave.save, not savegame0.save.
        Assert.True(File.Exists(Path.Combine(Config.GetSaveGamePath(), "autosave.save")));
        Assert.Equal("auto", headers[0].Description);
        Assert.Equal("second", headers[2].Description);
        Assert.InRange(headers[2].TimeStamp, before, DateTime.Now);
        Assert.Equal(new[] {1, 3, 4, 5, 6, 7, 8, 9}, Enumerable.Range(0, 10).Where(i => headers[i] == null));
        // Slot 0 holds the autosave and cannot be chosen for a manual save.
        Assert.False(manager.IsManualSaveAllowed(0));
        Assert.True(manager.IsManualSaveAllowed(1));

        // Setting readHeaders makes the component log one line per slot on its next frame and then
        // clear the flag. The second Step adds no lines, so the count stays at ten.
        var test = new GameObject("SaveManagerTest").AddComponent<SaveManagerTest>();
        test.readHeaders = true;
        Host.Step();
        var lines = Host.Log.Where(l => l.StartsWith("Log: Slot ")).ToList();
        Assert.Equal(10, lines.Count);
        Assert.Equal("Log: Slot 1 is empty", lines[1]);
        Assert.StartsWith("Log: Slot 2 Timestamp: ", lines[2]);
        Assert.EndsWith("Description: second", lines[2]);
        Assert.False(test.readHeaders);
        Host.Step();
        Assert.Equal(10, Host.Log.Count(l => l.StartsWith("Log: Slot ")));
    }

    [Fact]
    public void ReportsEmptySlotsWrongTypesMissingIdsAndStaticReferences()
    {
        // Restoring from an empty slot throws an IOException or a subtype when exceptions are on,
        // and returns null when they are off.
        Assert.ThrowsAny<IOException>(() => SaveSystem.RestoreGameFromSlot(5));
        SaveSystem.ExceptionsEnabled = false;
        Assert.Null(SaveSystem.RestoreGameFromSlot(5));
        SaveSystem.ExceptionsEnabled = true;
        // A failed restore raises neither load event.
        Assert.Empty(_events);

        SaveSystem.RegisterObjectForSaving(new Node {Name = "n"});
        SaveSystem.SaveGameToSlot(4);
        var save = SaveSystem.RestoreGameFromSlot(4);
        var nodeId = save.Data.Single(d => d.StoredObjectType == typeof (Node)).Id;
        Assert.Equal("n", save.GetReferencedObject<Node>(nodeId).Name);
        // The same id fetched as another type throws a type mismatch, and an id that was never
        // saved throws not found.
        Assert.Throws<ObjectTypeMismatchException>(() => save.GetReferencedObject<Root>(nodeId));
        Assert.Throws<ObjectNotFoundException>(() => save.GetRestoredObject(99));
        // A null reference is saved as id 0, which the check lists as not found.
        var nullReference = Assert.Single(save.TEST_GetReferenceErrors());
        Assert.Equal("Next", nullReference.ReferenceName);
        Assert.Equal(0, nullReference.ReferencedId);

        // A SaveGame filled by hand, one static entry and one object entry, to check reference
        // errors without saving anything.
        var made = new SaveGame();
        var statics = made.GetStaticSaveData(typeof (Counters));
        var data = made.GetSaveData(new Node());
        data.AddReference("Next", statics.Id);
        data.AddReference("Lost", 99);
        var errors = made.TEST_GetReferenceErrors();
        Assert.Equal(2, errors.Count);
        // A reference to the static entry's id is reported as TargetIsStatic, and id 99 as
        // TargetNotFound, in the order the references were added.
        Assert.Equal(SaveGame.ReferenceErrorType.TargetIsStatic, errors[0].Type);
        Assert.Equal("Next", errors[0].ReferenceName);
        Assert.Equal(SaveGame.ReferenceErrorType.TargetNotFound, errors[1].Type);
        Assert.Equal(99, errors[1].ReferencedId);
    }

    [Fact]
    public void DumpsASaveAsText()
    {
        SaveSystem.RegisterObjectForSaving(MakeRoot());
        SaveSystem.RegisterStaticsForSaving(typeof (Counters));
        Counters.Saves = 3;
        SaveSystem.SaveGameToSlot(1, "dump");

        // The stream is discarded; the dump is read from test.txt in the save folder.
        new TextSaveWriter().WriteSave(_lastSaved, Stream.Null);

        var text = File.ReadAllText(Path.Combine(Config.GetSaveGamePath(), "test.txt"));
        Assert.Contains("Description:  dump", text);
        // The static class takes ID 1 and Root ID 2, even though Root was registered first.
        Assert.Contains("Counters ID 1 (static)", text);
        Assert.Contains("  Int32 Saves = 3", text);
        Assert.Contains("Root ID 2", text);
        Assert.Contains("  Int32 Number = 7", text);
        Assert.Contains("  String Text = hello", text);
        // First and Second both point to ID 3, the single shared Node, and the null Missing is
        // written as 0.
        Assert.Contains("  Node First => 3", text);
        Assert.Contains("  Node Second => 3", text);
        Assert.Contains("  Missing => 0", text);
        Assert.Contains("Node ID 3", text);
    }

    [Fact]
    public void RestoresCollectionsStructsWithReferencesCyclesAndReadonlyStatics()
    {
        var loop = new Node {Name = "loop"};
        // A node that points to itself, so restore has to resolve a reference to an object still
        // being rebuilt.
        loop.Next = loop;
        var record = new Record
        {
            BaseSecret = "b", Secret = "d", Maybe = 4, Boxed = 12, Kind = typeof (Node),
            When = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Local), Tag = Guid.NewGuid(),
            Pin = new Pin {Label = "pin", Target = loop},
            Grid = new[,] {{1, 2, 3}, {4, 5, 6}}
        };
        record.Pairs.Add(new KeyValuePair<string, Node>("loop", loop));
        record.ByName["loop"] = loop;
        record.ByNode[loop] = 3;
        record.Set.Add(loop);
        record.Queue.Enqueue(1);
        record.Queue.Enqueue(2);
        record.Stack.Push("bottom");
        record.Stack.Push("top");
        record.Linked.AddLast(loop);
        Registry.All.Clear();
        Registry.All.Add(loop);
        SaveSystem.RegisterObjectForSaving(record);
        SaveSystem.RegisterStaticsForSaving(typeof (Registry));
        Assert.True(SaveSystem.SaveGameToSlot(6));
        // Keeps the list instance, which is then emptied, so the restore must refill this same
        // instance.
        var registryList = Registry.All;
        Registry.All.Clear();

        var save = SaveSystem.RestoreGameFromSlot(6);

        var restored = save.GetObjects<Record>().Single();
        Assert.NotSame(record, restored);
        var node = restored.Pin.Target;
        Assert.Equal("loop", node.Name);
        Assert.Same(node, node.Next);
        Assert.Equal("pin", restored.Pin.Label);
        Assert.Equal("b", restored.BaseSecret);
        Assert.Equal("d", restored.Secret);
        Assert.Equal(4, restored.Maybe);
        Assert.Equal(12, restored.Boxed);
        Assert.Equal(typeof (Node), restored.Kind);
        Assert.Equal(float.PositiveInfinity, restored.Far);
        Assert.True(double.IsNaN(restored.Unknown));
        Assert.Equal(record.When, restored.When);
        Assert.Equal(DateTimeKind.Local, restored.When.Kind);
        Assert.Equal(record.Tag, restored.Tag);
        Assert.Same(node, restored.Pairs.Single().Value);
        Assert.Same(node, restored.ByName["loop"]);
        Assert.Equal(3, restored.ByNode[node]);
        Assert.Contains(node, restored.Set);
        Assert.Equal(new[] {1, 2}, restored.Queue);
        // Enumerating a Stack goes from the top down, so the pushed order comes back reversed.
        Assert.Equal(new[] {"top", "bottom"}, restored.Stack);
        Assert.Same(node, restored.Linked.First.Value);
        Assert.Equal(record.Grid, restored.Grid);
        Assert.Empty(restored.Empty);
        Assert.Same(registryList, Registry.All);
        Assert.Same(node, Registry.All.Single());
    }

    static T AddPage<T>(PauseMenu menu) where T : PauseMenuSubView
    {
        // The page is inactive when its component is added, so the component's Awake waits until
        // the page is first shown with its fields already set.
        var page = new GameObject(typeof(T).Name);
        page.SetActive(false);
        page.transform.parent = menu.transform;
        var list = new GameObject("List").AddComponent<SaveListGUIView>();
        list.transform.parent = page.transform;
        var accept = new GameObject("Accept").AddComponent<UIButton>();
        accept.transform.parent = page.transform;
        T view = page.AddComponent<T>();
        view.AcceptButton = accept;
        // SaveList is looked up on each page type by name, since the generic constraint gives no
        // access to it.
        typeof(T).GetField("SaveList").SetValue(view, list);
        return view;
    }

    [Fact]
    public void SaveAndLoadPagesOpenWithTheirGuiStates()
    {
        TestWorld.Start();
        // Switches to the map state and runs three frames so the map state is current when the
        // pages are added.
        MonoSingleton<GameStateControl>.Instance.SetStateByType(GameState.Type.Map);
        Host.Step(3);
        var menu = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        menu.SaveGamePage = AddPage<SaveGameGUIView>(menu);
        menu.LoadGamePage = AddPage<LoadGameGUIView>(menu);
        GameState map = MonoSingleton<GameStateControl>.Instance.CurrentState;

        map.SetStateByType(GUIState.Type.SaveGame);
        Assert.True(menu.SaveGamePage.gameObject.activeSelf);

        var slot = menu.SaveGamePage.SaveList.GetComponentsInChildren<SaveSlotGUIItem>().First();
        // Clicking a slot selects it, and accepting saves to it under the description "New save",
        // closes the GUI state and hides the page.
        slot.SendMessage("OnClick");
        menu.SaveGamePage.AcceptButton.SendMessage("OnClick");
        Assert.Equal("New save", SaveSystem.Manager.GetHeader(slot.Slot).Description);
        Assert.Equal(GUIState.Type.None, map.CurrentState.StateType);
        Assert.False(menu.SaveGamePage.gameObject.activeSelf);

        map.SetStateByType(GUIState.Type.LoadGame);
        Assert.True(menu.LoadGamePage.gameObject.activeSelf);
    }
}
