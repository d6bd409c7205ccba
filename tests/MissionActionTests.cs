/*
 * Drives single unit actions through whole mission frames: breaking a door with an axe, raising a
 * ladder, setting up a stretcher, offering a delayed command, running a command's tasks in order,
 * and animators reacting to unit messages. The constructor starts the test world, crews the first
 * fire engine with a firefighter and a paramedic, and dispatches and accepts a mission. It then
 * keeps both staff mediators from the mission holder. Tests act through Give, which hands tasks to
 * the command system as one command, and let time pass with Host.Step. Listen subscribes to
 * messages, and Dispose removes those subscriptions once the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fragment;
using Fragment.R2;
using Fragment.R2.DispatchSystem;
using Fragment.R2.PlayerProgression;
using UnityEngine;
using Xunit;

public class MissionActionTests : IDisposable
{
    /// <summary>
    /// Length of one stepped frame in seconds, at 30 frames a second; durations are turned into
    /// step counts with it, so a one-second task spans about 30 steps.
    /// </summary>
    const float Frame = 1f / 30f;

    /// <summary>
    /// Each entry disposes one subscription made by Listen; Dispose runs them all.
    /// </summary>
    readonly List<Action> _cleanUp = new List<Action>();
    readonly FirefighterMediator _firefighter;
    readonly ParamedicMediator _paramedic;

    /// <summary>
    /// The engine, with a firefighter and a paramedic, is sent to a dispatch from the map; accepting
    /// it enters the mission.
    /// </summary>
    public MissionActionTests()
    {
        // The world is started, switched to the map state and given three frames before the map
        // holder is read; accepting the dispatch later gets the same three frames before the
        // mission holder is read.
        TestWorld.Start();
        Control.SetStateByType(GameState.Type.Map);
        Host.Step(3);
        var map = StateObjectHolder.GetStateObject(GameState.Type.Map).GetComponent<StateObjectHolder>();
        PlayerData data = AppManager.Game.CurrentPlayerData;
        Vehicle engine = data.PlayerVehicles.OfType<FireEngine>().First();
        Firefighter firefighter = data.PlayerStaff.OfType<Firefighter>().First();
        Paramedic paramedic = data.PlayerStaff.OfType<Paramedic>().First();
        // Both staff members are added to the engine so they come with it into the mission.
        engine.AddStaffMemberToVehicle(firefighter);
        engine.AddStaffMemberToVehicle(paramedic);
        // A dispatch for mission data 2 at the world origin is built and registered with the
        // dispatch manager before the engine is sent to it.
        var dispatch = new Dispatch(AppManager.Game.Dispatch.GetNextId(), MissionContainer.Instance.GetMissionInstanceData(2), Vector3.zero, 0);
        AppManager.Game.Dispatch.AddDispatch(dispatch);
        // The engine's mediator on the map must be a DispatchVehicleMediator, or this cast throws.
        var sent = (DispatchVehicleMediator)map.GetMediator(engine);
        sent.Dispatch(dispatch);
        dispatch.Accept();
        Host.Step(3);
        // These are the mission-state mediators, looked up after entering the mission, not the
        // ones on the map.
        _firefighter = (FirefighterMediator)Holder.GetMediator(firefighter);
        _paramedic = (ParamedicMediator)Holder.GetMediator(paramedic);
    }

    public void Dispose()
    {
        // Runs every queued unsubscribe, so listeners from one test stop collecting messages once
        // it ends.
        _cleanUp.ForEach(a => a());
    }

    static GameStateControl Control { get { return MonoSingleton<GameStateControl>.Instance; } }

    /// <summary>
    /// Looked up on every use, so it always points at the current mission state object.
    /// </summary>
    static MissionStateObjectHolder Holder
    {
        get { return StateObjectHolder.GetStateObject(GameState.Type.Mission).GetComponent<MissionStateObjectHolder>(); }
    }

    static CommandSystem Commands { get { return Holder.GetManager<CommandSystem>(); } }

    /// <summary>
    /// Subscribes the returned list's Add to messages of type T, so a test can check the messages
    /// heard, in the order heard; the subscription's Dispose is queued for teardown.
    /// </summary>
    List<T> Listen<T>()
    {
        var heard = new List<T>();
        _cleanUp.Add(AppManager.EventAggregator.Subscribe<T>(heard.Add, false).Dispose);
        return heard;
    }

    /// <summary>
    /// Wraps the tasks in a single TaskContainerCommand in the order given and hands it over. The
    /// tests show the first task becomes current straight away, and a later Give ends whatever task
    /// was running.
    /// </summary>
    static void Give(UnitMediator unit, params UnitTask[] tasks)
    {
        var command = new TaskContainerCommand(unit, null);
        foreach (UnitTask task in tasks)
            command.AddTask(task);
        Commands.GiveCommand(command);
    }

    /// <summary>The tool's mediator with its view in the staff member's hands.</summary>
    static T Hold<T>(StaffMediator staff, ToolModel tool) where T : ToolMediator
    {
        // The holder gives the mediator for this tool model; its view is made under the staff view
        // and it is set as the current tool, where door-breaking tasks look for a tool.
        var mediator = (T)Holder.GetMediator(tool);
        mediator.CreateToolView(staff.CurrentView.transform);
        staff.CurrentTool = mediator;
        return mediator;
    }

    /// <summary>
    /// Builds a door with an access point, locked or not as asked, and a separate target that
    /// points at the door and carries an indicator; tasks take the target, while the door is kept
    /// for checks on health and open state.
    /// </summary>
    static Door NewDoor(bool locked, out AccessPointTarget target)
    {
        var door = new GameObject("Doorway").AddComponent<Door>();
        door.gameObject.AddComponent<AccessPoint>().IsLocked = locked;
        target = new GameObject("DoorTarget").AddComponent<AccessPointTarget>();
        target.RelatedDoor = door;
        target.Indicator = new GameObject("Indicator").AddComponent<AccessPointIndicator>();
        return door;
    }

    [Fact]
    public void FirefighterBreaksALockedDoorOnlyWithTheAxeAndGivesItBack()
    {
        AxeMediator axe = Hold<AxeMediator>(_firefighter, new Axe());
        AccessPointTarget target;
        Door door = NewDoor(true, out target);
        var uses = Listen<UseToolMessage>();
        var unequips = Listen<ToolUnequipMessage>();
        // Health the door loses each frame: 10 a second times the frame length times the
        // firefighter's efficiency. At efficiency 1 that is about 0.333 a frame, so a 100-health
        // door takes about 300 frames.
        float perFrame = 10f * Frame * ((Firefighter)_firefighter.StaffModel).DoorBreakingEfficiency;

        Give(_firefighter, new BreakDoorTask(_firefighter, target));
        // Giving the task logs two lines at once, the lock notice and then the breaking notice, so
        // only the last two log entries are compared.
        Assert.Equal(new[] { "Log: Message: The door is locked.", "Log: Message: " + _firefighter.StaffModel.GetDisplayName() + " is breaking the door open." },
            Host.Log.Skip(Host.Log.Count - 2));
        // While breaking, the indicator is set On but its object is hidden, and one UseToolMessage
        // reports the axe as in use.
        Assert.Equal(TargetState.On, target.Indicator.State);
        Assert.False(target.Indicator.gameObject.activeSelf);
        Assert.True(uses.Single().IsUsing);
        Assert.Same(axe, uses.Single().Tool);

        Host.Step(30);
        // Thirty frames of loss, with one frame of slack either way.
        Assert.InRange(door.Health, 100f - 31 * perFrame, 100f - 29 * perFrame);
        Assert.False(door.GetAccessPoint().IsOpen());
        // Steps on past 100 health in total: 30 + 100/perFrame − 25 frames. At perFrame 1/3 that
        // is 305 frames against the 300 needed, a five-frame margin.
        Host.Step((int)(100f / perFrame) - 25);
        Assert.True(door.GetAccessPoint().IsOpen());
        Assert.Equal("Log: Message: The door is open.", Host.Log.Last());
        // Once the door opens, a second UseToolMessage reports the axe as no longer used, and it
        // is unequipped and taken from the hand.
        Assert.Equal(new[] { true, false }, uses.Select(m => m.IsUsing));
        Assert.Same(axe, unequips.Single().UnequippedTool);
        Assert.Null(_firefighter.CurrentTool);
        // A destroyed Unity object compares equal to null with ==, which Assert.Null would not
        // see.
        Assert.True(axe.CurrentView == null);
        Assert.Null(Commands.GetCurrentTask(_firefighter));

        // An open door: the task ends on its first frame, the axe is given back unused.
        Hold<AxeMediator>(_firefighter, new Axe());
        NewDoor(false, out target);
        Give(_firefighter, new BreakDoorTask(_firefighter, target));
        Host.Step();
        Assert.Null(Commands.GetCurrentTask(_firefighter));
        // The use count stays at the two from the first door, while unequips go up by one.
        Assert.Equal(2, uses.Count);
        Assert.Equal(2, unequips.Count);
        Assert.Null(_firefighter.CurrentTool);
        // Unlike a locked door, the indicator's object stays active.
        Assert.True(target.Indicator.gameObject.activeSelf);

        // No axe in hand: the task ends unbegun and the locked door stays whole.
        door = NewDoor(true, out target);
        Give(_firefighter, new BreakDoorTask(_firefighter, target));
        Host.Step(30);
        Assert.Null(Commands.GetCurrentTask(_firefighter));
        // Health stays at 100 and no use message is added, so the door is never hit.
        Assert.Equal(100f, door.Health);
        Assert.Equal(2, uses.Count);
    }

    [Fact]
    public void LadderReachesATargetWithinItsDeploymentRadius()
    {
        // The ladder vehicle's view position serves as the foot from which every target point
        // below is placed.
        Vehicle vehicle = VehicleContainer.Instance.ConstructVehicle(new VehicleTemplate(VehicleTemplate.Type.LadderVehicle));
        var ladder = (LadderVehicleMediator)Holder.GetMediator(vehicle);
        var view = Assert.IsType<LadderVehicleView>(ladder.CurrentView);
        Vector3 foot = view.transform.position;

        // Too far from where the vehicle stands: the task ends at once.
        var far = new GameObject("Roof").AddComponent<HeightAccessTarget>();
        // Twenty units out against a radius of 10, so the task ends during Give, before any frame
        // runs.
        far.driveToPoint = foot + new Vector3(20f, 0f, 0f);
        far.deploymentAreaRadius = 10f;
        Give(ladder, new AccessHeight(ladder, far));
        Assert.Null(Commands.GetCurrentTask(ladder));
        Host.Step(30);
        Assert.Equal(0f, view.LadderLength);
        Assert.False(far.IsAccessible);

        var window = new GameObject("Window").AddComponent<HeightAccessTarget>();
        // The window is 8 up and 6 ahead of the foot, so the ladder must reach √(8² + 6²) = 10.
        // The drive point is 2 ahead, well within the radius of 5.
        window.transform.position = foot + new Vector3(0f, 8f, 6f);
        window.driveToPoint = foot + new Vector3(0f, 0f, 2f);
        window.deploymentAreaRadius = 5f;
        window.climbToPoint = foot + new Vector3(0f, 8f, 7f);
        Give(ladder, new AccessHeight(ladder, window));
        Host.Step(30);
        // After one second the ladder is about 4 long, so it grows by roughly 4 a second, and
        // nothing reports access while it is still growing.
        Assert.InRange(view.LadderLength, 3.5f, 4.5f);
        Assert.False(window.IsAccessible || ladder.IsLadderAccessible);

        Host.Step(60);
        Assert.True(window.IsAccessible && ladder.IsLadderAccessible);
        // After three seconds in total it has stopped at exactly the 10 needed. The climb runs
        // from the foot to the window, then on to the climb-to point, and the task has ended.
        Assert.Equal(10f, view.LadderLength, 3);
        Assert.Equal(foot, ladder.ClimbStartPosition);
        Assert.Equal(window.Position, ladder.ClimbEndPosition);
        Assert.Equal(window.climbToPoint, ladder.ClimbToPoint);
        Assert.Equal(10f, ladder.LadderLength, 3);
        Assert.Same(window, ladder.LadderTarget);
        Assert.Null(Commands.GetCurrentTask(ladder));
    }

    [Fact]
    public void ParamedicSetsUpTheStretcherInTheSetupTime()
    {
        // Child node 1 up and 0.5 ahead of the paramedic; once activated, the stretcher view is
        // expected under it and at its position.
        Transform node = new GameObject("StretcherToolNode").transform;
        node.parent = _paramedic.CurrentView.transform;
        node.localPosition = new Vector3(0f, 1f, 0.5f);
        StretcherMediator stretcher = Hold<StretcherMediator>(_paramedic, new Stretcher());
        Animator paramedicAnimator = _paramedic.CurrentView.GetComponent<Animator>();
        var setups = Listen<SetupStretcherMessage>();
        var activations = Listen<ActivateStretcherMessage>();
        var equips = Listen<ToolEquipMessage>();
        // Setup time in frames; for example, 2 seconds gives 60. Activation is checked to be
        // absent 3 frames before that and present 2 frames after, which allows for rounding.
        int frames = (int)(_paramedic.ParamedicModel.SetupTime / Frame);

        Give(_paramedic, new AttachToStretcherTask(_paramedic));
        // Giving the task at once publishes one setup message and sets the paramedic's setup
        // animation.
        Assert.Same(stretcher, setups.Single().StretcherTool);
        Assert.Same(_paramedic, setups.Single().PerformingStaff);
        Assert.True(paramedicAnimator.GetBool(ParamedicAnimator.SetupStretcherName));

        Host.Step(frames - 3);
        Assert.Empty(activations);
        Host.Step(5);
        // When setup finishes, the stretcher is activated and equipped, both animators switch to
        // use, the view moves under the node, and the task ends.
        Assert.True(activations.Single().IsActive);
        Assert.Same(stretcher, activations.Single().StretcherTool);
        Assert.Same(stretcher, equips.Single().EquippedTool);
        Assert.Same(_paramedic, equips.Single().CurrentUnit);
        Assert.True(paramedicAnimator.GetBool(ParamedicAnimator.UseStretcherName));
        Assert.True(stretcher.CurrentView.GetComponent<Animator>().GetBool("StretcherActivate"));
        Assert.Same(node, stretcher.CurrentView.transform.parent);
        Assert.Equal(node.position, stretcher.Position);
        Assert.Null(Commands.GetCurrentTask(_paramedic));
    }

    [Fact]
    public void DelayedCommandIsOfferedOnlyWhileItsUnitIsSelected()
    {
        var selection = Holder.GetManager<SelectionSystem>();
        var offered = Listen<StartGivingCommandMessage>();
        // The command the delayed task is to offer; each AddCommandTask here takes one second.
        var next = new TaskContainerCommand(_firefighter, null);
        selection.SelectUnit(_firefighter);

        Give(_firefighter, new AddCommandTask(_firefighter, next) { TotalTimeTaskTakes = 1f });
        // 25 frames is short of one second, so nothing is offered yet; 35 frames passes it.
        Host.Step(25);
        Assert.Empty(offered);
        Host.Step(10);
        Assert.Same(_firefighter, offered.Single().Unit);
        Assert.Same(next, offered.Single().Command);
        Assert.Null(Commands.GetCurrentTask(_firefighter));

        Give(_firefighter, new AddCommandTask(_firefighter, next) { TotalTimeTaskTakes = 1f });
        // Selection moves to the paramedic before the second delay ends, so the offer is not made
        // again, yet the task still ends.
        selection.SelectUnit(_paramedic);
        Host.Step(35);
        Assert.Single(offered);
        Assert.Null(Commands.GetCurrentTask(_firefighter));
    }

    [Fact]
    public void CommandRunsItsTasksInTurnOnTheMissionClockAndANewOneEndsTheRunningTask()
    {
        var first = new AddCommandTask(_firefighter, null) { TotalTimeTaskTakes = 1f };
        var second = new AddCommandTask(_firefighter, null) { TotalTimeTaskTakes = 1f };
        // Both tasks go into one command; the first is current before any frame runs.
        Give(_firefighter, first, second);
        Assert.Same(first, Commands.GetCurrentTask(_firefighter));

        // With mission time paused, 60 frames pass without the task moving on, so tasks count
        // mission time and not frames. Unpaused, 35 frames (just over one second) finish the first
        // task and the second takes over.
        AppManager.Time.MissionTime.IsPaused = true;
        Host.Step(60);
        Assert.Same(first, Commands.GetCurrentTask(_firefighter));
        AppManager.Time.MissionTime.IsPaused = false;
        Host.Step(35);
        Assert.True(first.IsFinished);
        Assert.Same(second, Commands.GetCurrentTask(_firefighter));

        // Breaking is stopped and the axe given back when another command comes.
        AxeMediator axe = Hold<AxeMediator>(_firefighter, new Axe());
        AccessPointTarget target;
        NewDoor(true, out target);
        var uses = Listen<UseToolMessage>();
        var breaking = new BreakDoorTask(_firefighter, target);
        Give(_firefighter, breaking);
        // The new command ends the running task at once, before any frame is stepped.
        Assert.True(second.IsFinished);
        Give(_firefighter, new AddCommandTask(_firefighter, null));
        Assert.True(breaking.IsFinished);
        // Breaking started on Give and was stopped by the next command with no frame in between.
        Assert.Equal(new[] { true, false }, uses.Select(m => m.IsUsing));
        Assert.Null(_firefighter.CurrentTool);
    }

    [Fact]
    public void StaffAnimatorsFollowTheirOwnUnitsMessages()
    {
        Animator animator = _paramedic.CurrentView.GetComponent<Animator>();
        // The firefighter's animator is the control: messages naming the paramedic must leave it
        // untouched.
        Animator other = _firefighter.CurrentView.GetComponent<Animator>();
        ToolMediator medKit = (ToolMediator)Holder.GetMediator(new MedKit());
        ToolMediator kit = (ToolMediator)Holder.GetMediator(new DoctorKit());
        var stretcher = (StretcherMediator)Holder.GetMediator(new Stretcher());
        IEventAggregator events = AppManager.EventAggregator;

        // Messages go straight to the aggregator and take effect without stepping. A SetupMessage
        // with both flags true sets the ground setup flag, not the plain setup flag.
        events.Publish(new UnitSpeedChangedMessage(3f, _paramedic));
        events.Publish(new UseToolMessage(_paramedic, medKit, true));
        events.Publish(new ToolEquipMessage(_paramedic, stretcher));
        events.Publish(new ToolPickUpMessage(_paramedic, kit));
        events.Publish(new ToolPlaceMessage(_paramedic, kit));
        events.Publish(new SetupMessage(_paramedic, true, true));
        Assert.Equal(3f, animator.GetFloat(CharacterAnimator.SpeedName));
        Assert.True(animator.GetBool(ParamedicAnimator.MedkitUseName));
        Assert.True(animator.GetBool(ParamedicAnimator.UseStretcherName));
        Assert.True(animator.GetBool(StaffAnimator.Tool1HPickupName));
        Assert.True(animator.GetBool(StaffAnimator.Tool1HPlaceName));
        Assert.True(animator.GetBool(StaffAnimator.SetupGroundName));
        Assert.False(animator.GetBool(StaffAnimator.SetupName));
        Assert.Equal(0f, other.GetFloat(CharacterAnimator.SpeedName));
        Assert.False(other.GetBool(ParamedicAnimator.MedkitUseName) || other.GetBool(ParamedicAnimator.UseStretcherName));

        // Stopping the medkit and unequipping the stretcher clear both use flags.
        events.Publish(new UseToolMessage(_paramedic, medKit, false));
        events.Publish(new ToolUnequipMessage(_paramedic, stretcher));
        Assert.False(animator.GetBool(ParamedicAnimator.MedkitUseName) || animator.GetBool(ParamedicAnimator.UseStretcherName));

        // Fainting zeroes speed and clears medkit use even though treating had just started;
        // healing clears the faint.
        events.Publish(new StartOrStopTreatingMessage(_paramedic, true));
        events.Publish(new IncapacitateMessage(_paramedic));
        Assert.True(animator.GetBool(CharacterAnimator.FaintName));
        Assert.Equal(0f, animator.GetFloat(CharacterAnimator.SpeedName));
        Assert.False(animator.GetBool(ParamedicAnimator.MedkitUseName));
        Assert.False(other.GetBool(CharacterAnimator.FaintName));
        events.Publish(new HealedMessage(_paramedic));
        Assert.False(animator.GetBool(CharacterAnimator.FaintName));

        events.Publish(new ActivateStretcherMessage(_paramedic, stretcher, true));
        events.Publish(new InsertStretcherMessage(_paramedic, stretcher));
        // Inserting the stretcher turns its use flag off and the insert flag on.
        Assert.False(animator.GetBool(ParamedicAnimator.UseStretcherName));
        Assert.True(animator.GetBool(ParamedicAnimator.InsertStretcherName));

        // Once the stretcher has a view, speed changes and inserts addressed to it set that view's
        // own animator parameters.
        stretcher.CreateToolView(_paramedic.CurrentView.transform);
        GameObject stretcherView = stretcher.CurrentView.gameObject;
        events.Publish(new UnitSpeedChangedMessage(2f, stretcher));
        events.Publish(new InsertStretcherMessage(_paramedic, stretcher));
        Assert.Equal(2f, stretcherView.GetComponent<Animator>().GetFloat("Speed"));
        Assert.True(stretcherView.GetComponent<Animator>().GetBool("StretcherInsert"));

        // The station staff animator works on its own, setting the named bool on its Animator.
        var idle = new GameObject("StationStaff").AddComponent<StationStaffAnimator>();
        idle.SetAnimation(StationStaffAnimator.AnimName2, true);
        Assert.True(idle.GetComponent<Animator>().GetBool(StationStaffAnimator.AnimName2));
    }
}
