/*
 * Staff task that breaks open a closed door at an access point target. If the access point is
 * closed, Begin logs two messages, switches the target indicator on but hides it, sets
 * _breakingDoor and publishes a start-tool message. Update then damages the door each frame until
 * DamageObject reports success, unlocks the access point and ends the task. End stops the tool if
 * breaking was started, then unequips and returns any current tool.
 */
using UnityEngine;

/// <summary>
/// Used for Breaking a door open.
/// </summary>
public class BreakDoorTask : StaffTask
{

    private Door _door;
    private AccessPoint _accessPoint;
    private bool _breakingDoor;

    /// <summary>
    /// Reads the door and its access point once, up front, so the target must carry a related door.
    /// </summary>
    public BreakDoorTask(StaffMediator unit, AccessPointTarget target)
        : base(unit, target, null)
    {
        _door = target.RelatedDoor;
        _accessPoint = _door.GetAccessPoint();
        // Declares the rescue tool category for this task; End later unequips and returns whatever
        // tool is current.
        RequiredToolType = Fragment.R2.ToolCategory.Rescue;
    }

    public AccessPointTarget Target
    {
        get
        {
            return base.Target as AccessPointTarget;
        }

        set
        {
            base.Target = value;
        }
    }

    public override void Begin()
    {
        base.Begin();
        // An already open access point leaves _breakingDoor false, and the first Update then ends
        // the task with no damage dealt.
        if (!_accessPoint.IsOpen())
        {
            ActionLog.ShowAction(LocalizationHelper.Get("LOG_DOOR_LOCKED", 
                                                        LocalizationHelper.Sheet.Mission),
                                                        ActionLog.Type.Message);

            string breakDoor = string.Format(LocalizationHelper.Get("LOG_DOOR_BREAKING", 
                                                                    LocalizationHelper.Sheet.Mission), 
                                 PerformingUnit.StaffModel.GetDisplayName());

            ActionLog.ShowAction(breakDoor, 
                                 ActionLog.Type.Message);

            if (Target.Indicator != null)
            {
                Target.Indicator.SetState(TargetState.On);
                Target.Indicator.Hide();
            }

            // Set before the tool message so that Update starts applying damage and End knows it
            // has to stop the tool.
            _breakingDoor = true;
            AppManager.EventAggregator.Publish(new Fragment.UseToolMessage(PerformingUnit, 
                                                                           PerformingUnit.CurrentTool,
                                                                           true));
        }
    }

    public override void Update()
    {
        if (_breakingDoor)
        {
            // Damage scales with frame time and the firefighter's efficiency: with DeltaTime 0.02
            // and efficiency 1.2 it is 10 × 0.02 × 1.2 = 0.24 per frame, or 12 per second.
            float damage = 10f * DeltaTime * (PerformingUnit.StaffModel as Firefighter).DoorBreakingEfficiency;

            // A true result from DamageObject is taken as the door breaking; the access point is
            // unlocked before the task ends.
            if (_door.DamageObject(damage) || _door == null)
            {
                ActionLog.ShowAction(LocalizationHelper.Get("LOG_DOOR_BROKEN",
                                                            LocalizationHelper.Sheet.Mission),
                                     ActionLog.Type.Message);

                _accessPoint.Unlock();
                EndTask();
            }
        }
        else
        {
            EndTask();
        }
    }

    public override void End()
    {
        // Stops the tool only if Begin started it, and clears the flag so that a second End does
        // not publish the stop again.
        if (_breakingDoor)
        {
            _breakingDoor = false;
            if (PerformingUnit.CurrentTool != null)
            {
                AppManager.EventAggregator.Publish(new Fragment.UseToolMessage(PerformingUnit, 
                                                                               PerformingUnit.CurrentTool, 
                                                                               false));
            }
        }

        // Runs whether or not breaking happened, so the tool is unequipped and returned before
        // base.End.
        if (PerformingUnit.CurrentTool != null)
        {
            AppManager.EventAggregator.Publish(new Fragment.ToolUnequipMessage(PerformingUnit, 
                                                                               PerformingUnit.CurrentTool));
            PerformingUnit.ReturnCurrentTool();
        }

        base.End();
    }
}
