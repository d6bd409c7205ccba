/*
 * A unit task whose performer is typed as a staff mediator.
 */
using System;

/// <summary>
/// A task of a staff member.
/// </summary>
public abstract class StaffTask : UnitTask
{
    protected StaffTask(StaffMediator staff) : this(staff, null, null)
    {
    }

    protected StaffTask(StaffMediator staff, ActionTarget target, Action<UnitTask> taskEnded)
        : base(staff, target, taskEnded)
    {
    }

    public new StaffMediator PerformingUnit
    {
        // Null when the base performer is not a StaffMediator.
        get { return base.PerformingUnit as StaffMediator; }
    }
}
