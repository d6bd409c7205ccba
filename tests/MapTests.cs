/*
 * Tests the map state: the mission reset when the map is re-entered, the spawning and expiry of
 * dispatches, sending vehicles through list and grid widgets, entering a mission from an accepted
 * dispatch and coming back, experience and rank-ups, saving dispatches, and random mission pools.
 * The constructor starts the world, switches to the Map state, steps three frames, and then keeps
 * the map's MapViewStateObjectHolder in _map for mediator and manager lookups. Listen gathers
 * published messages of one type, and the subscriptions are disposed in Dispose after each test.
 * Widget builds NGUI widgets with a child for each of their UI fields, and NewDispatch registers a
 * dispatch directly with the dispatch manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fragment;
using Fragment.R2;
using Fragment.R2.DispatchSystem;
using Fragment.R2.DispatchSystem.Messages;
using Fragment.R2.EventSystem;
using Fragment.R2.Map;
using Fragment.R2.Map.GUI;
using Fragment.R2.SpawnSystem;
using UnityEngine;
using Xunit;

public class MapTests : IDisposable
{
    readonly List<Action> _cleanUp = new List<Action>();
    /// <summary>
    /// Set in the constructor after the map has had three frames to appear; each test reads
    /// mediators and managers through it.
    /// </summary>
    readonly MapViewStateObjectHolder _map;

    public MapTests()
    {
        TestWorld.Start();
        MonoSingleton<GameStateControl>.Instance.SetStateByType(GameState.Type.Map);
        Host.Step(3);
        _map = StateObjectHolder.GetStateObject(GameState.Type.Map).GetComponent<MapViewStateObjectHolder>();
    }

    public void Dispose()
    {
        _cleanUp.ForEach(a => a());
    }

    static PlayerData Data { get { return AppManager.Game.CurrentPlayerData; } }

    static DispatchManager Dispatches { get { return AppManager.Game.Dispatch; } }

    /// <summary>
    /// Every message of type T published while the test runs is added to the returned list. The
    /// subscription's Dispose goes to _cleanUp, so the list stops growing when the test ends.
    /// </summary>
    List<T> Listen<T>()
    {
        var heard = new List<T>();
        _cleanUp.Add(AppManager.EventAggregator.Subscribe<T>(heard.Add, false).Dispose);
        return heard;
    }

    DispatchVehicleMediator Mediator(Vehicle vehicle)
    {
        // The cast throws if the map holds another kind of mediator for the vehicle.
        return (DispatchVehicleMediator)_map.GetMediator(vehicle);
    }

    /// <summary>An inactive object with the widget and a child for each of its NGUI fields.</summary>
    static T Widget<T>() where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T widget = go.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType.Name.StartsWith("UI")))
        {
            var child = new GameObject(field.Name);
            child.transform.parent = go.transform;
            field.SetValue(widget, child.AddComponent(field.FieldType));
        }
        return widget;
    }

    static Dispatch NewDispatch(int missionId)
    {
        // Uses the dispatch manager's next Id and places the dispatch at the origin before adding
        // it to the active dispatches.
        var dispatch = new Dispatch(Dispatches.GetNextId(), MissionContainer.Instance.GetMissionInstanceData(missionId), Vector3.zero, 0);
        Dispatches.AddDispatch(dispatch);
        return dispatch;
    }

    [Fact]
    public void MapResetsAfterAnEndedMissionAndAnAnswerCanEndTheGame()
    {
        Assert.Same(_map.MissionSpawner, _map.GetManager<MissionSpawner>());
        Vehicle engine = Data.PlayerVehicles[0];
        Staff crew = Data.PlayerStaff[0];
        engine.AddStaffMemberToVehicle(crew);
        // Clearing the link by hand, and setting a negative amount of extinguishant below, gives
        // the reset something to repair: the asserts after it expect both restored.
        crew.AssociatedVehicle = null;
        var pump = new FoamMixerModel();
        pump.AmountOfExtinguishant = -1;
        engine.ToolSlots[0].SetTool(pump);
        var resets = Listen<ResetMissionMessage>();

        AppManager.Game.CurrentMission = new Mission(MissionContainer.Instance.GetMissionInstanceData(2)) { MissionEnded = true };
        MonoSingleton<GameStateControl>.Instance.SetStateByType(GameState.Type.MainMenu);
        Host.Step(3);
        // Leaving for the main menu with an ended mission publishes no reset; the single reset is
        // expected only after returning to the map.
        Assert.Empty(resets);
        MonoSingleton<GameStateControl>.Instance.SetStateByType(GameState.Type.Map);
        Host.Step();

        Assert.Single(resets);
        Assert.Same(engine, crew.AssociatedVehicle);
        Assert.Equal(pump.MaxAmountOfExtinguishant, pump.AmountOfExtinguishant);

        AppManager.EventAggregator.Publish(new EventAnsweredMessage(new EventResponse { EndGame = false }));
        Assert.Equal(GameState.Type.Map, MonoSingleton<GameStateControl>.Instance.CurrentState.StateType);
        AppManager.EventAggregator.Publish(new EventAnsweredMessage(new EventResponse { EndGame = true }));
        // An answer with EndGame set switches to the main menu at once, with no frame in between.
        Assert.Equal(GameState.Type.MainMenu, MonoSingleton<GameStateControl>.Instance.CurrentState.StateType);
    }

    [Fact]
    public void AcceptedDispatchIsPlayedOnSiteAndItsEndReturnsToTheMap()
    {
        var created = Listen<DispatchCreatedMessage>();
        // Two steps of 31 s make 62 s of map time, past one 60 s spawn mark, so exactly one
        // dispatch is created.
        Host.Step(2, 31f);
        Dispatch dispatch = created.Single().Dispatch;
        Vehicle[] vehicles = Data.PlayerVehicles;
        foreach (Vehicle vehicle in vehicles)
        {
            var row = Widget<DispatchVehicleListItem>();
            row.gameObject.SetActive(true);
            row.CurrentVehicle = Mediator(vehicle);
            row.TargetDispatch = dispatch;
            row.Button.SendMessage("OnClick");
        }
        Staff firefighter = Data.PlayerStaff.OfType<Firefighter>().Single();
        Paramedic paramedic = Data.PlayerStaff.OfType<Paramedic>().Single();

        // Vehicles were sent through the row buttons before accepting. The medical dispatch in a
        // later test shows that accepting with none sent stays on the map.
        dispatch.Accept();
        Host.Step(3);

        Assert.Equal(GameState.Type.Mission, MonoSingleton<GameStateControl>.Instance.CurrentState.StateType);
        Assert.Same(dispatch.Mission, AppManager.Game.CurrentMission);
        Assert.Equal(dispatch.MissionData.Scene, SceneConfig.GetSceneByState(GameState.Type.Mission));
        Assert.All(vehicles, v => Assert.Equal(Unit.Status.OnMission, v.CurrentStatus));
        var holder = StateObjectHolder.GetStateObject(GameState.Type.Mission).GetComponent<MissionStateObjectHolder>();
        // Reads the private _mediators dictionary by reflection; renaming that field breaks this
        // test only when it runs, not when it compiles.
        var registered = (System.Collections.IDictionary)typeof(MissionStateObjectHolder)
            .GetField("_mediators", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(holder);
        // Concat<IModel> lets staff, tools and the vehicle itself join one sequence, so every
        // model of every vehicle must have a mediator.
        Assert.All(vehicles.SelectMany(v => v.AssociatedStaff.Concat<IModel>(v.AssociatedTools).Concat(new[] { v })),
            model => Assert.True(registered.Contains(model)));
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<StaffView>().Length);
        var medic = (ParamedicMediator)holder.GetMediator(paramedic);
        Assert.Same(medic, medic.CurrentView.GetComponent<ParamedicAnimator>().Mediator);
        var crew = (StaffMediator)holder.GetMediator(firefighter);
        Assert.Same(crew, crew.CurrentView.GetComponent<StaffAnimator>().Mediator);
        medic.CurrentView.Mover.MoveTo(medic.Position + new Vector3(0f, 0f, 4f), () => { });
        Host.Step(10);
        // Four units of movement along z over 10 steps are expected to give the animator a speed
        // above zero.
        Assert.True(medic.CurrentView.GetComponent<Animator>().GetFloat(CharacterAnimator.SpeedName) > 0f);

        // Health of 60 set before the mission ends is expected to leave the firefighter injured,
        // while the paramedic returns at full health.
        firefighter.Health = 60f;
        holder.GetManager<MissionManager>().EndMission();
        Host.Step(3);

        Assert.Equal(GameState.Type.Map, MonoSingleton<GameStateControl>.Instance.CurrentState.StateType);
        Assert.True(dispatch.Mission.MissionEnded);
        Assert.DoesNotContain(dispatch, Dispatches.ActiveDispatches);
        Assert.All(vehicles, v => Assert.Equal(Unit.Status.AtStation, v.CurrentStatus));
        Assert.Equal(Unit.Status.Injured, firefighter.CurrentStatus);
        Assert.Equal(paramedic.MaxHealth, paramedic.Health);
    }

    [Fact]
    public void MissionEndGivesExperienceAndTheRankUpThatItMakesAvailable()
    {
        Vehicle engine = Data.PlayerVehicles.OfType<FireEngine>().Single();
        Staff member = engine.AssociatedStaff.Single();
        Dispatch dispatch = _map.MissionSpawner.SpawnDispatch();
        Mediator(engine).Dispatch(dispatch);
        dispatch.Accept();
        Host.Step(3);
        // Subscribed only after entering the mission, so only rank-ups from ending it are
        // collected.
        var rankUps = Listen<RankUpMessage>();

        StateObjectHolder.GetActiveStateObjectHolder().GetManager<MissionManager>().EndMission();
        Host.Step(2);

        Assert.Equal(1, member.CompletedMissions);
        // A first completed mission is expected to give 100 experience, enough for a rank-up to
        // Junior.
        Assert.Equal(100f, member.Experience);
        RankUpgrade rankUp = rankUps.Single().RankUp;
        Assert.Same(member, rankUp.ReceivingStaff);
        Assert.Equal(Staff.Rank.Junior, rankUp.StaffRank);
        Assert.Contains("Firefighter Mark Jensen has gained a rank! Choose a talent for them: ", Host.GUIShown);
        // Host.ClickButton picks the talent by the button's full label text, so changing that text
        // breaks this test.
        Host.ClickButton("FIRE HYDRAULICS TRAINING\nSets up hoses and pumps 20% faster.");
        Host.Step();
        Assert.Equal(Staff.Rank.Junior, member.StaffRank);
        Assert.IsType<FireHydraulicsTraining>(rankUp.TakenTalent);
        Assert.Same(rankUp, member.RankUpgrades[0]);
        // After the choice, the next rank-up, to Regular, is expected to be queued behind the one
        // just taken.
        Assert.Equal(Staff.Rank.Regular, member.RankUpgrades[1].StaffRank);
    }

    [Fact]
    public void SpawnerCreatesDispatchesAsMapTimeRunsAndTheListFollows()
    {
        var list = new GameObject("List").AddComponent<DispatchList>();
        list.ItemGrid = new GameObject("Grid").AddComponent<UIGrid>();
        list.ItemPrefab = Widget<DispatchInfoItem>();
        list.ItemPrefab.gameObject.SetActive(true);
        list.ItemOrder = DispatchList.Sorting.NewestOnTop;
        var created = Listen<DispatchCreatedMessage>();
        var removed = Listen<DispatchRemovedMessage>();

        // Every 60 s of map time a dispatch, waiting 120 s: the first has run out by the third.
        Host.Step(3, 61f);
        Host.Step(2);

        Assert.Equal(3, created.Count);
        Assert.Same(created[0].Dispatch, removed.Single().Dispatch);
        Assert.Equal("UI_MissionDisappear", MasterAudio.LastSoundPlayed);
        Assert.All(created, m => Assert.Equal(MissionData.MissionType.Random, m.Dispatch.MissionData.Type));
        Dispatch[] active = Dispatches.ActiveDispatches;
        Assert.Equal(new[] { created[1].Dispatch, created[2].Dispatch }, active);
        Assert.True(active[1].Id > active[0].Id);
        DispatchInfoItem[] rows = list.ItemGrid.GetComponentsInChildren<DispatchInfoItem>();
        // Rows are read top to bottom by falling localPosition.y. With NewestOnTop, the top row
        // names the later dispatch, so for active dispatches with Ids 2 and 3 the labels read
        // Dispatch 3 and then Dispatch 2.
        Assert.Equal(active.Select(d => d.ToString()).Reverse(), rows.OrderBy(r => -r.transform.localPosition.y).Select(r => r.NameLabel.text));

        active[0].Decline();
        Host.Step(2);
        Assert.Equal(active[1], Dispatches.ActiveDispatches.Single());
        Assert.Equal(active[1], list.ItemGrid.GetComponentsInChildren<DispatchInfoItem>().Single().TargetDispatch);
    }

    [Fact]
    public void VehiclesAreSentWhileThereIsRoomAndReturnFromTheGrid()
    {
        Dispatch dispatch = _map.MissionSpawner.SpawnDispatch();
        // A limit of one lets the first row's click through and refuses the second.
        dispatch.MaxVehicles = 1;
        var added = new List<DispatchVehicleMediator>();
        var removed = new List<DispatchVehicleMediator>();
        dispatch.VehicleAdded += added.Add;
        dispatch.VehicleRemoved += removed.Add;
        var statuses = Listen<VehicleStatusChangedMessage>();
        Vehicle[] vehicles = Data.PlayerVehicles;
        var items = vehicles.Select(v =>
        {
            var item = Widget<DispatchVehicleListItem>();
            item.gameObject.SetActive(true);
            item.CurrentVehicle = Mediator(v);
            item.TargetDispatch = dispatch;
            return item;
        }).ToArray();
        Assert.Equal("At station", items[0].StatusLabel.text);

        items[0].Button.SendMessage("OnClick");
        items[1].Button.SendMessage("OnClick");

        DispatchVehicleMediator sent = Mediator(vehicles[0]);
        Assert.Equal(new[] { sent }, dispatch.Vehicles);
        Assert.Equal(new[] { sent }, added);
        Assert.Same(dispatch, sent.TargetDispatch);
        Assert.Equal(Unit.Status.EnRouteToMission, vehicles[0].CurrentStatus);
        Assert.Equal(Unit.Status.AtStation, vehicles[1].CurrentStatus);
        Assert.Equal(vehicles[0], statuses.Single().Vehicle);
        Assert.Equal("En route", items[0].StatusLabel.text);
        Assert.Equal(new[] { vehicles[0] }, dispatch.Mission.GetAttendingVehicles());
        Assert.True(dispatch.CanBeEntered);
        Assert.Equal(1, dispatch.VehiclesEnRoute);

        var grid = Widget<DispatchVehicleGridItem>();
        grid.gameObject.SetActive(true);
        // The remove button stays hidden until the grid item has a vehicle.
        Assert.False(grid.RemoveButton.gameObject.activeSelf);
        grid.TargetVehicle = sent;
        Assert.Equal(vehicles[0].Callsign, grid.CallsignLabel.text);
        Assert.Equal(vehicles[0].GetPortraitSpriteName(GUIHelper.PortraitSize.Small), grid.PortraitSprite.spriteName);
        Assert.True(grid.RemoveButton.gameObject.activeSelf);

        sent.CurrentStatus = Unit.Status.OnMission;
        Assert.Equal(Tuple.Create(0, 1), Tuple.Create(dispatch.VehiclesEnRoute, dispatch.VehiclesOnSite));
        Assert.True(dispatch.HasTimeLimit);
        // While a vehicle is sent, the dispatch does not run out of time.
        Host.Step(1, 200f);
        // The 200 s step exceeds the 120 s limit, yet the remaining time stays at the full 120
        // because a vehicle is assigned.
        Assert.Equal(120f, dispatch.RemainingTime);
        Assert.Contains(dispatch, Dispatches.ActiveDispatches);

        // Removing through the grid is expected to undo everything the send did: the vehicle list,
        // the event, the target, the status, the attendance and the label.
        grid.RemoveButton.SendMessage("OnClick");
        Assert.Empty(dispatch.Vehicles);
        Assert.Equal(new[] { sent }, removed);
        Assert.Null(sent.TargetDispatch);
        Assert.Equal(Unit.Status.AtStation, vehicles[0].CurrentStatus);
        Assert.Empty(dispatch.Mission.GetAttendingVehicles());
        Assert.Equal("At station", items[0].StatusLabel.text);

        dispatch.AddVehicle(vehicles[1]);
        // Adding the vehicle model directly also raises VehicleAdded, with that vehicle's
        // mediator.
        Assert.Equal(Mediator(vehicles[1]), added.Last());
    }

    [Fact]
    public void DispatchesAreAnsweredAndComeBackFromASave()
    {
        Dispatch story = NewDispatch(1);
        Dispatch medical = NewDispatch(4);
        Mediator(Data.PlayerVehicles[0]).Dispatch(story);
        var accepted = Listen<DispatchAcceptedMessage>();
        var declined = Listen<DispatchDeclinedMessage>();

        Assert.Equal("Special dispatch", story.ToString());
        Assert.Equal("Dispatch " + medical.Id, medical.ToString());
        // Sounds and texts follow the same order, one text for each sound.
        Assert.Equal(new[] { "dispatch_f_firereported", "dispatch_f_casualtiesreported", "dispatch_f_cautionadvised" }, story.GetDispatchSounds());
        Assert.Equal("Fire reported, Casualties reported, Caution advised", story.GetDispatchTexts());
        Assert.Equal(new[] { "dispatch_f_medicalemergency" }, medical.GetDispatchSounds());
        Assert.Equal("Medical emergency", medical.GetDispatchTexts());
        // With no vehicle sent, accepting does not enter the mission.
        Assert.False(medical.IsAccepted);
        medical.Accept();
        Assert.Equal(Dispatch.Status.Accepted, medical.CurrentStatus);
        Assert.Same(medical, accepted.Single().Dispatch);
        Assert.Equal(GameState.Type.Map, MonoSingleton<GameStateControl>.Instance.CurrentState.StateType);
        Assert.Null(AppManager.Game.CurrentMission);

        // Saved while the medical dispatch is still accepted, so it comes back after the load even
        // though it is declined afterwards.
        Assert.True(AppManager.SaveLoadSystem.Save("map", 1));
        medical.Decline();
        Assert.Equal(Dispatch.Status.Declined, medical.CurrentStatus);
        Assert.Same(medical, declined.Single().Dispatch);
        Host.Step();
        Assert.Equal(new[] { story }, Dispatches.ActiveDispatches);

        AppManager.SaveLoadSystem.Load(1);
        Host.Step(3);
        Dispatch[] restored = Dispatches.ActiveDispatches;
        // The restored dispatches come back in Id order, with the engine still attending the story
        // dispatch and en route.
        Assert.Equal(new[] { story.Id, medical.Id }, restored.Select(d => d.Id));
        Vehicle engine = Data.PlayerVehicles[0];
        Assert.Same(engine, restored[0].Vehicles.Single().VehicleModel);
        Assert.True(restored[0].IsVehicleAttending(engine));
        Assert.Equal(Unit.Status.EnRouteToMission, engine.CurrentStatus);
        restored[1].Accept();
        Assert.Same(restored[1], accepted.Last().Dispatch);
        // RemoveVehicle returns true for a vehicle that was attending.
        Assert.True(restored[0].RemoveVehicle(engine));
        Assert.Equal(Unit.Status.AtStation, engine.CurrentStatus);
    }

    [Fact]
    public void PoolsGiveNullWhenEmptyAndAvoidRepeats()
    {
        var empty = ScriptableObject.CreateInstance<MissionPool>();
        Assert.Null(new RandomMissionPool(empty).GetRandomMission());
        var suburban = Resources.Load<MissionPool>("Scriptable Objects/MissionPools/Suburban");
        var outskirts = Resources.Load<MissionPool>("Scriptable Objects/MissionPools/Outskirts");
        var none = new MissionRandomizer { MissionPools = new[] { new MissionRandomizer.PoolSettings { Pool = suburban, Weight = 0 } } };
        // A randomizer whose only pool has weight zero gives null, just as an empty pool does.
        Assert.Null(none.GetRandomMission());

        var pool = new RandomMissionPool(suburban);
        int[] picks = Enumerable.Range(0, 200).Select(i => pool.GetRandomMission().Id).ToArray();
        // Each pick is compared with the one before it, so no mission may come twice in a row
        // across the 200 picks.
        Assert.All(picks.Skip(1).Zip(picks, (next, previous) => next != previous), Assert.True);
        // Every mission in the pool must come up at least once; the match after Distinct also
        // requires Missions to list each Id only once.
        Assert.Equal(suburban.Missions.OrderBy(i => i), picks.Distinct().OrderBy(i => i));
        pool.AdjustWeights(-1000);
        // A large negative adjustment leaves no mission available, and the pool then gives null.
        Assert.False(pool.HasAvailableMissions);
        Assert.Null(pool.GetRandomMission());

        var randomizer = new MissionRandomizer
        {
            MissionPools = new[]
            {
                new MissionRandomizer.PoolSettings { Pool = suburban, Weight = 3 },
                new MissionRandomizer.PoolSettings { Pool = outskirts, Weight = 1 }
            }
        };
        int fromSuburban = Enumerable.Range(0, 4000).Count(i => suburban.Missions.Contains(randomizer.GetRandomMission().Id));
        // Weights of 3 and 1 give an expected share of 0.75, about 3000 of 4000 draws; the
        // accepted range is 2800 to 3200. An Id present in both pools would count as suburban
        // here.
        Assert.InRange(fromSuburban / 4000.0, 0.7, 0.8);
        randomizer.MissionPools[0].Weight = 0;
        // The weight change takes effect only after Init, and then all 50 draws come from the
        // outskirts pool.
        randomizer.Init();
        Assert.All(Enumerable.Range(0, 50), i => Assert.Contains(randomizer.GetRandomMission().Id, outskirts.Missions));
    }
}
