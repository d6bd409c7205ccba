/*
 * Drives the station screen through a simulated host. The constructor puts each test on the map,
 * GoToStation then loads station 1's scene, and the tests check how unit views, the camera, GUI
 * widgets, events and staff injuries respond. The static helpers read shared singletons. Holder,
 * Mediator and Selection cast the active state object holder to the station type, so they need the
 * station scene active, which GoToStation arranges. Listen subscribes to the event aggregator and
 * queues its unsubscription in _cleanUp, which Dispose runs after each test. Widget builds
 * inactive NGUI widgets with their UI fields filled by reflection, so a test can finish wiring
 * them before activating them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Station;
using Fragment;
using Fragment.Pathfinding.Station.Messages;
using Fragment.R2;
using Fragment.R2.EventSystem;
using Fragment.R2.GUI;
using Fragment.R2.GUI.StationViews;
using Fragment.R2.PlayerProgression;
using UnityEngine;
using Xunit;

public class StationTests : IDisposable
{
    /// <summary>
    /// Filled by Listen. xUnit calls Dispose after each test, so subscriptions do not leak into the
    /// next one.
    /// </summary>
    readonly List<Action> _cleanUp = new List<Action>();

    public StationTests()
    {
        TestWorld.Start();
        Control.SetStateByType(GameState.Type.Map);
        // Three frames let the Map state switch finish before the test starts.
        Host.Step(3);
    }

    public void Dispose()
    {
        _cleanUp.ForEach(a => a());
    }

    static GameStateControl Control { get { return MonoSingleton<GameStateControl>.Instance; } }
    static PlayerData Data { get { return AppManager.Game.CurrentPlayerData; } }
    static Station Station1 { get { return Station.GetStationById(1); } }
    static GUIState.Type GuiState { get { return Control.CurrentState.CurrentState.StateType; } }
    static StationStateObjectHolder Holder { get { return (StationStateObjectHolder)StateObjectHolder.GetActiveStateObjectHolder(); } }

    /// <summary>As the map does: station 1's scene for the station state, then the state.</summary>
    static void GoToStation()
    {
        SceneConfig.SetSceneForState(GameState.Type.Station, SceneConfig.GetSceneForStation(1));
        Control.SetStateByType(GameState.Type.Station);
        // Three frames let the station scene load and bind its views before Holder is read.
        Host.Step(3);
    }

    static Firefighter NewFirefighter(string name)
    {
        // The tests expect GUI sprite names built from the lower-cased picture name and the rank,
        // such as "anna_huge" and "rank_senior".
        return new Firefighter(new StaffTemplate(StaffTemplate.Type.Firefighter) { LocalizationKey = name, GUIPicture = name.ToLower(), StaffRank = Staff.Rank.Senior });
    }

    static StationUnitMediator Mediator(Unit unit)
    {
        return (StationUnitMediator)Holder.GetMediator(unit);
    }

    static SelectionSystem Selection { get { return Holder.GetManager<SelectionSystem>(); } }

    List<T> Listen<T>()
    {
        var heard = new List<T>();
        // The subscription's Dispose method is queued so that Dispose can end the subscription
        // after the test.
        _cleanUp.Add(AppManager.EventAggregator.Subscribe<T>(heard.Add, false).Dispose);
        return heard;
    }

    /// <summary>An inactive object with the widget and a child for each of its NGUI fields.</summary>
    static T Widget<T>(params string[] children) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T widget = go.AddComponent<T>();
        // GetFields returns public fields only. Each field whose type name starts with "UI" gets a
        // child named after it, carrying a component of exactly that type, which is then assigned
        // to the field.
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType.Name.StartsWith("UI")))
        {
            var child = new GameObject(field.Name);
            child.transform.parent = go.transform;
            field.SetValue(widget, child.AddComponent(field.FieldType));
        }
        // Extra names become children with a UIButton, for buttons the widget finds by name, such
        // as "ViewButton".
        foreach (string name in children)
        {
            var child = new GameObject(name);
            child.transform.parent = go.transform;
            child.AddComponent<UIButton>();
        }
        // The widget is returned inactive, so its startup code runs only after the caller
        // activates it, with the fields already set.
        return widget;
    }

    [Fact]
    public void StationSceneBindsEachUnitToItsSlot()
    {
        GoToStation();

        Assert.Same(Station1, Holder.RelatedStation);
        Assert.Same(Station1, Station.SelectedStation);
        Assert.Equal(GUIState.Type.StationOverview, GuiState);
        // Each vehicle's view must hang under its slot, and its mediator takes the slot's position
        // and MaxDist.
        foreach (Vehicle vehicle in Station1.GetVehiclesAtThisStation())
        {
            var mediator = (StationVehicleMediator)Mediator(vehicle);
            StationUnitSlot slot = Holder.GetVehicleSlot(vehicle);
            Assert.Same(slot.transform, mediator.VehicleView.transform.parent);
            Assert.Equal(slot.transform.position, mediator.Position);
            Assert.Equal(slot.MaxDist, mediator.MaxDist);
        }
        Staff member = Station1.GetStaffAtThisStation()[0];
        var staffMediator = (StationStaffMediator)Mediator(member);
        Assert.Same(Holder.GetStaffSlot(member).transform, staffMediator.StaffView.transform.parent);
        var animator = staffMediator.StaffView.GetComponent<Animator>();
        // Assert.Single with a predicate requires exactly one of the five animator flags to be
        // true.
        Assert.Single(new[] { "Anim1", "Anim2", "Anim3", "Anim4", "Anim5" }, animator.GetBool);

        Firefighter hired = NewFirefighter("Anna");
        // A member added after the scene has loaded must get a view in a slot right away. After
        // dismissal, one frame passes and then Unity's == null check confirms the view was
        // destroyed.
        Data.AddStaff(hired, Station1);
        UnitView view = ((StationStaffMediator)Mediator(hired)).StaffView;
        Assert.Same(Holder.GetStaffSlot(hired).transform, view.transform.parent);
        Data.DismissStaff(hired);
        Host.Step();
        Assert.True(view == null);

        // A scene with fewer slots than the station has.
        Control.SetStateByType(GameState.Type.Map);
        Host.Step(3);
        // The test expects station 1's scene name to resolve to this registered scene. The holder
        // is built inactive so that its empty slot arrays are set before it starts.
        Host.RegisterScene("Station_Suburban", () =>
        {
            var root = new GameObject("Station");
            root.SetActive(false);
            var holder = root.AddComponent<StationStateObjectHolder>();
            holder.RelatedStationId = 1;
            holder.VehicleSlots = new StationUnitSlot[0];
            holder.StaffSlots = new StationUnitSlot[0];
            root.SetActive(true);
        });
        GoToStation();
        // Slot-count mismatches are expected to be logged as errors, not thrown, so the state
        // switch still completes.
        Assert.Contains("Error: There is wrong number of vehicle slots in scene!", Host.Log);
        Assert.Contains("Error: There is wrong number of staff slots in scene!", Host.Log);
    }

    [Fact]
    public void CameraFocusesSelectedUnitsAndPresetsAndSwitchesFloors()
    {
        GoToStation();
        var camera = UnityEngine.Object.FindObjectOfType<RtsCamera>();
        var controller = UnityEngine.Object.FindObjectOfType<StationCameraController>();
        // Returns the activeSelf flag of each floor, in the controller's order.
        Func<bool[]> shown = () => controller.Floors.Select(f => f.gameObject.activeSelf).ToArray();

        Vehicle vehicle = Station1.GetVehiclesAtThisStation()[1];
        StationUnitSlot slot = Holder.GetVehicleSlot(vehicle);
        // Selecting the vehicle moves the camera to its slot. The look-at height offset is the
        // slot's y plus its own offset. Mouse rotation is switched off, and only the first floor
        // stays visible.
        Mediator(vehicle).SelectUnit();
        Assert.Equal(slot.transform.position, camera.LookAt);
        Assert.Equal(slot.MaxDist, camera.MaxDistance);
        Assert.Equal(slot.RotateAngle, camera.Rotation);
        Assert.Equal(slot.transform.position.y + slot.LookAtHeightOffset, camera.LookAtHeightOffset);
        Assert.False(UnityEngine.Object.FindObjectOfType<RtsCameraMouse>().AllowRotate);
        Assert.Equal(new[] { true, false, false }, shown());

        Staff member = Station1.GetStaffAtThisStation()[0];
        // A member who is out on a mission is expected not to move the camera, which still looks
        // at the vehicle slot.
        member.CurrentStatus = Unit.Status.OnMission;
        Mediator(member).SelectUnit();
        Assert.Equal(slot.transform.position, camera.LookAt);
        member.CurrentStatus = Unit.Status.AtStation;
        Mediator(member).SelectUnit();
        Assert.Equal(Holder.GetStaffSlot(member).transform.position, camera.LookAt);
        Assert.Equal(new[] { true, true, false }, shown());

        // Entering the shop clears the selection and moves the camera to the Hire preset. Vehicle
        // management uses the Garage preset and hides the upper floors again.
        Control.CurrentState.SetStateByType(GUIState.Type.PersonnelShop);
        Assert.Equal(controller.Hire.Position, camera.LookAt);
        Assert.Null(Selection.SelectedUnit);
        Control.CurrentState.SetStateByType(GUIState.Type.VehicleManage);
        Assert.Equal(controller.Garage.Position, camera.LookAt);
        Assert.Equal(new[] { true, false, false }, shown());

        // Alpha3 shows all three floors. The FloorButton with FloorNum 1 leaves two floors
        // visible, so button numbers count from 0 while the number keys count from 1.
        Host.SetKey(KeyCode.Alpha3, true);
        Host.Step();
        Assert.Equal(new[] { true, true, true }, shown());
        UnityEngine.Object.FindObjectsOfType(typeof(FloorButton)).Cast<FloorButton>().Single(b => b.FloorNum == 1).SendMessage("OnClick");
        Assert.Equal(new[] { true, true, false }, shown());

        // While GivingInputMessage(true) is in effect, the number keys must not change the floors.
        AppManager.EventAggregator.Publish(new GivingInputMessage(true));
        Host.SetKey(KeyCode.Alpha1, true);
        Host.Step();
        Assert.Equal(new[] { true, true, false }, shown());
    }

    [Fact]
    public void HiringOpensTheHiredViewWhoseButtonSelectsTheMember()
    {
        GoToStation();
        var view = Widget<PersonnelHiredView>("ViewButton");
        view.gameObject.SetActive(true);
        Firefighter hired = NewFirefighter("Anna");

        // A successful hire returns true, switches the GUI to PersonnelHired and fills the view
        // with the "_huge" portrait and the "_large" type sprite.
        Assert.True(AppManager.Game.HireStaff(hired, Station1));

        Assert.Equal(GUIState.Type.PersonnelHired, GuiState);
        Assert.Equal("anna_huge", view.PortraitSprite.spriteName);
        Assert.Equal("rank_senior", view.RankSprite.spriteName);
        Assert.Equal("type_firefighter_large", view.TypeSprite.spriteName);
        Assert.Equal("Anna", view.NameLabel.text);
        view.transform.Find("ViewButton").SendMessage("OnClick");
        Assert.Same(hired, Selection.SelectedUnit.SelectableUnit);
    }

    [Fact]
    public void CrewListAndSelectedCrewPanelShowAndDismissStaff()
    {
        GoToStation();
        Firefighter hired = NewFirefighter("Anna");
        Data.AddStaff(hired, Station1);
        // The crew list item is expected to show this health as "Status: 75%", and the
        // selected-crew panel as "75".
        hired.Health = 75;
        var item = Widget<ManageCrewListItem>();
        item.gameObject.SetActive(true);

        item.SetStaff(hired);
        Assert.Equal("Anna", item.NameLabel.text);
        Assert.Equal("Status: 75%", item.StatusLabel.text);
        Assert.Equal("rank_senior", item.RankSprite.spriteName);
        Assert.Equal("type_firefighter_small", item.TypeSprite.spriteName);
        item.SendMessage("OnClick");
        Assert.Same(hired, Selection.SelectedUnit.SelectableUnit);
        // A null member must blank the item by disabling its labels and sprites, without throwing.
        item.SetStaff(null);
        Assert.False(item.NameLabel.enabled || item.PortraitSprite.enabled || item.RankSprite.enabled);

        var panel = Widget<ManageSelectedCrew>();
        var rank = new GameObject("Rank").AddComponent<RankItem>();
        rank.transform.parent = panel.transform;
        rank.Rank = Staff.Rank.Veteran;
        rank.RankSprite = rank.gameObject.AddComponent<UISprite>();
        panel.gameObject.SetActive(true);
        // With no selection, the panel hides itself within one frame, and selecting a vehicle
        // keeps it hidden.
        Host.Step();
        Assert.False(panel.gameObject.activeSelf);
        Mediator(Station1.GetVehiclesAtThisStation()[0]).SelectUnit();
        Assert.False(panel.gameObject.activeSelf);

        Mediator(hired).SelectUnit();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("anna_medium", panel.PortraitSprite.spriteName);
        Assert.Equal("75", panel.StatusLabel.text);
        // The Veteran rank item's sprite is expected to be off for this Senior member.
        Assert.False(rank.RankSprite.enabled);
        // The panel's dismiss button removes the member from both the player's staff and the
        // station, then hides the panel.
        panel.DismissButton.SendMessage("OnClick");
        Assert.DoesNotContain(hired, Data.PlayerStaff);
        Assert.DoesNotContain(hired, Station1.GetStaffAtThisStation());
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void DismissingStaffAsksForConfirmation()
    {
        GoToStation();
        var view = Widget<DismissStaffView>();
        view.gameObject.SetActive(true);
        Staff member = Station1.GetStaffAtThisStation()[0];

        // The dismiss message only opens a confirmation. Cancelling returns to the overview and
        // keeps the member, while confirming removes them.
        AppManager.EventAggregator.Publish(new DismissStaffMessage(member));
        Assert.Equal(GUIState.Type.ConfirmStaffRemove, GuiState);
        Assert.True(view.Panel.gameObject.activeSelf);
        view.CancelButton.SendMessage("OnClick");
        Assert.Equal(GUIState.Type.StationOverview, GuiState);
        Assert.False(view.Panel.gameObject.activeSelf);
        Assert.Contains(member, Data.PlayerStaff);

        AppManager.EventAggregator.Publish(new DismissStaffMessage(member));
        view.ConfirmButton.SendMessage("OnClick");
        Assert.Equal(GUIState.Type.StationOverview, GuiState);
        Assert.DoesNotContain(member, Data.PlayerStaff);
        Assert.DoesNotContain(member, Station1.GetStaffAtThisStation());
    }

    [Fact]
    public void MemorialsListEachDeadMemberOnce()
    {
        var window = Widget<StaffMemorialsWindow>();
        window.State = GUIState.Type.DeadStaffView;
        window.ItemParent = new GameObject("Grid").AddComponent<UIGrid>();
        window.ItemParent.transform.parent = window.transform;
        window.ItemPrefab = Widget<StaffMemorialItem>();
        window.ItemPrefab.gameObject.SetActive(true);
        window.gameObject.SetActive(true);
        // Activating the window makes it hide itself at once, until Show is called.
        Assert.False(window.gameObject.activeSelf);
        Firefighter dead = NewFirefighter("Anna");
        dead.CompletedMissions = 3;
        dead.SavedVictims = 5;
        dead.IsDead = true;
        Func<StaffMemorialItem[]> items = () => window.ItemParent.GetComponentsInChildren<StaffMemorialItem>(true);

        // Calling Show, Hide and Show again must not duplicate items. The list must equal every
        // dead staff member, in the order GetStaff returns them, with int.MaxValue as the count.
        window.Show();
        window.Hide();
        window.Show();

        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(Staff.GetStaff(s => s.IsDead, int.MaxValue), items().Select(i => i.TargetStaff));
        StaffMemorialItem item = items().Single(i => i.TargetStaff == dead);
        Assert.Equal("Anna", item.NameLabel.text);
        Assert.Equal("Missions completed: 3", item.MissionCountLabel.text);
        Assert.Equal("Victims saved: 5", item.VictimsSavedLabel.text);
        window.Hide();
        // Hiding the window resets the GUI state to None.
        Assert.Equal(GUIState.Type.None, GuiState);
        Assert.False(window.gameObject.activeSelf);
    }

    [Fact]
    public void RankUpOffersTwoTalentsOnTheMapAndInTheStation()
    {
        Staff member = Data.PlayerStaff.OfType<Firefighter>().First();
        Talent usar = new USARTraining();
        var rankUp = new RankUpgrade(usar, new HeroPotential(), Staff.Rank.Junior, 0, member);
        string usarButton = "USAR TRAINING\nSearch and rescue drills: 20 more maximum health.";

        // One frame after the message, three GUI items are drawn, including the USAR button with
        // its title in upper case and its description.
        AppManager.EventAggregator.Publish(new RankUpMessage(rankUp));
        Host.Step();
        Assert.Equal(3, Host.GUIShown.Count);
        Assert.Contains(usarButton, Host.GUIShown);
        Host.ClickButton(usarButton);
        Host.Step();
        // Choosing USAR adds the talent and 20 maximum health, giving 120. The offer is gone a
        // frame later.
        Assert.Equal(120f, member.MaxHealth);
        Assert.Contains(usar, member.Talents);
        Host.Step();
        Assert.Empty(Host.GUIShown);

        // In the main menu, the same message draws nothing, so the offer appears only in the map
        // and station states.
        Control.SetStateByType(GameState.Type.MainMenu);
        Host.Step(3);
        AppManager.EventAggregator.Publish(new RankUpMessage(rankUp));
        Host.Step();
        Assert.Empty(Host.GUIShown);
    }

    [Fact]
    public void MissionEndInjuresKillsOrHealsThePresentStaff()
    {
        // A health of 76 has no injury level. 75 falls in the level capped at 75, and 16 in the
        // one capped at 40.
        Assert.Null(StaffInjurySettings.GetInjuryLevel(76));
        Assert.Equal(75, StaffInjurySettings.GetInjuryLevel(75).HealthLimit);
        Assert.Equal(40, StaffInjurySettings.GetInjuryLevel(16).HealthLimit);
        var events = Listen<EventOccuredMessage>();
        var injuries = UnityEngine.Object.FindObjectOfType<StaffInjurySystem>();
        Vehicle engine = Data.PlayerVehicles[0];
        Staff injured = Data.PlayerStaff[0], healed = Data.PlayerStaff[1];
        Firefighter doomed = NewFirefighter("Anna");
        Data.AddStaff(doomed, Station1);
        // Read the crew again, Anna in it, as on the map's next enable.
        injuries.enabled = false;
        injuries.enabled = true;
        foreach (Staff member in new[] { injured, healed, doomed })
            engine.AddStaffMemberToVehicle(member);
        injured.Health = 60;
        healed.Health = 90;
        doomed.Health = 5;
        var present = new Staff[] { doomed, injured, healed };

        AppManager.EventAggregator.Publish(new MissionCompletedMessage(new Mission(new MissionData { Type = MissionData.MissionType.Tutorial }), present));
        // A tutorial mission leaves health unchanged, so healed is still at 90.
        Assert.Equal(90, healed.Health);
        float chance = StaffInjurySettings.GetInjuryLevel(5).ChanceOfDeath;
        // Finds the first seed in 0–99 whose first Range(0, 100) roll is below the death chance
        // for a health of 5, then sets that seed. The test relies on that roll being drawn for
        // doomed, who is listed first in present. First throws if no seed qualifies.
        UnityEngine.Random.seed = Enumerable.Range(0, 100).First(s => { UnityEngine.Random.seed = s; return UnityEngine.Random.Range(0f, 100f) < chance; });
        AppManager.EventAggregator.Publish(new MissionCompletedMessage(new Mission(new MissionData { Type = MissionData.MissionType.Random }), present));

        // Doomed dies and leaves the player's staff, with the funeral event first. Injured, at 60,
        // is taken out of the engine. Healed, at 90, has no injury level and is restored to 100.
        Assert.True(doomed.IsDead);
        Assert.DoesNotContain(doomed, Data.PlayerStaff);
        Assert.Same(injuries.FuneralEvent, events[0].Event);
        Assert.Equal(Unit.Status.Injured, injured.CurrentStatus);
        Assert.Null(injured.AssociatedVehicle);
        Assert.Equal(new[] { healed }, engine.AssociatedStaff);
        Assert.Same(injuries.InjuredEvent, events[1].Event);
        // The injury event carries the name and a recovery time of "2:00", which is 120 seconds.
        Assert.Equal(new[] { injured.Name, "2:00" }, events[1].Parameters);
        Assert.Equal(100, healed.Health);

        // One 100-second frame leaves 120 − 100 = 20 seconds. A further 30 seconds ends the
        // recovery and raises RecoveredEvent, the third and last event.
        Host.Step(1, 100f);
        Assert.Equal(20f, injured.RemainingInjuryRecoveryTime, 3);
        Host.Step(1, 30f);
        Assert.Equal(Unit.Status.AtStation, injured.CurrentStatus);
        Assert.Same(injuries.RecoveredEvent, events[2].Event);
        Assert.Equal(3, events.Count);
        Assert.NotEqual(Unit.Status.AtStation, doomed.CurrentStatus);

        // One hired while the map runs recovers too.
        Firefighter hired = NewFirefighter("Ben");
        Data.AddStaff(hired, Station1);
        hired.CurrentStatus = Unit.Status.Injured;
        hired.RemainingInjuryRecoveryTime = 10;
        // Ben is added after the system was re-enabled, yet his 10 seconds run out within the
        // 30-second frame.
        Host.Step(1, 30f);
        Assert.Equal(Unit.Status.AtStation, hired.CurrentStatus);
    }

    [Fact]
    public void TooltipShowsAfterTheDelayAndPortraitIsTinted()
    {
        var tip = new GameObject("Hose").AddComponent<ShowTooltip>();
        // The tooltip label is looked up by the name "Tooltip" under the system objects parent,
        // including inactive children. It is null until a tooltip has been shown.
        Func<UILabel> label = () => Config.GetSystemObjectsParent().GetComponentsInChildren<UILabel>(true).SingleOrDefault(l => l.name == "Tooltip");
        // Empty text must never produce a label, even after 30 frames of hovering.
        tip.SetTooltip("", 200, 2);
        tip.SendMessage("OnMouseEnter");
        tip.SendMessage("OnMouseOver");
        Host.Step(30);
        Assert.Null(label());

        tip.SetTooltip("Hose reel", 200, 2);
        tip.SendMessage("OnMouseOver");
        // With text set, the label is still absent after 10 frames and appears by 20, so there is
        // a hover delay.
        Host.Step(10);
        Assert.Null(label());
        Host.Step(10);
        Assert.Equal("Hose reel", label().text);
        Assert.True(label().enabled);
        tip.SendMessage("OnMouseExit");
        Assert.False(label().enabled);

        // An equipment item keeps its text when hovered.
        var item = new GameObject("Axe").AddComponent<ShowEquipmentItemTooltip>();
        item.SetTooltip("Axe");
        item.SendMessage("OnMouseEnter");
        item.SendMessage("OnMouseOver");
        Host.Step(20);
        Assert.Equal("Axe", label().text);
        item.SendMessage("OnMouseExit");

        var portrait = new GameObject("Portrait");
        portrait.SetActive(false);
        new GameObject("Sprite").AddComponent<UISprite>().transform.parent = portrait.transform;
        new GameObject("Mask").AddComponent<UITexture>().transform.parent = portrait.transform;
        var view = portrait.AddComponent<VehiclePortrait>();
        portrait.SetActive(true);
        Vehicle vehicle = Data.PlayerVehicles[0];
        // Vehicle color 2 is expected to tint the portrait mask red.
        vehicle.VehicleColor = VehicleColorContainer.Instance.VehicleColors[2];

        view.Vehicle = vehicle;

        Assert.Equal(vehicle.GetPortraitSpriteName(GUIHelper.PortraitSize.Small), portrait.GetComponentInChildren<UISprite>().spriteName);
        var mask = portrait.GetComponentInChildren<UITexture>();
        Assert.Same(vehicle.GetPortraitMaskTexture(GUIHelper.PortraitSize.Small), mask.mainTexture);
        Assert.Equal(Color.red, mask.color);

        // The mask is optional: a portrait without one is shown and hidden.
        var bare = new GameObject("Bare portrait");
        new GameObject("Sprite").AddComponent<UISprite>().transform.parent = bare.transform;
        bare.AddComponent<VehiclePortrait>();
        // Without a mask, deactivating the portrait must still disable its sprite, and no
        // exception may be logged.
        bare.SetActive(false);
        Assert.False(bare.GetComponentsInChildren<UISprite>(true)[0].enabled);
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
    }
}
