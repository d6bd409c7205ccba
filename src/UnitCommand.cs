using System.Collections.Generic;

/// <summary>
/// An order a unit can be given: the command system gives the unit its tasks one after another.
/// Talents grant some of them to staff as skills.
/// </summary>
public abstract class UnitCommand
{
    private readonly Queue<UnitTask> _tasks = new Queue<UnitTask>();

    protected UnitCommand()
    {
    }

    protected UnitCommand(UnitMediator performingUnit, ActionTarget target)
    {
        PerformingUnit = performingUnit;
        Target = target;
    }

    public UnitMediator PerformingUnit { get; private set; }

    public ActionTarget Target { get; private set; }

    public void AddTask(UnitTask task)
    {
        _tasks.Enqueue(task);
    }

    /// <summary>
    /// The next task in the order added; null when none is left.
    /// </summary>
    public UnitTask GetNextTask()
    {
        return _tasks.Count > 0 ? _tasks.Dequeue() : null;
    }
}
