using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs the units' commands in a mission: each command's tasks one after another, each task begun,
/// updated once a frame and, once it has ended, followed by the next.
/// </summary>
public class CommandSystem : IManager
{
    private readonly SelectionSystem _selectionSystem;
    private readonly Dictionary<UnitMediator, UnitCommand> _commands = new Dictionary<UnitMediator, UnitCommand>();
    private readonly Dictionary<UnitMediator, UnitTask> _tasks = new Dictionary<UnitMediator, UnitTask>();
    private readonly Task _updateTask;

    public CommandSystem(SelectionSystem selectionSystem)
    {
        _selectionSystem = selectionSystem;
        _updateTask = new Task(UpdateTasks());
    }

    /// <summary>
    /// The command takes the place of the unit's current one, whose task ends; its first task
    /// begins.
    /// </summary>
    public void GiveCommand(UnitCommand command)
    {
        UnitMediator unit = command.PerformingUnit;
        UnitTask current = GetCurrentTask(unit);
        if (current != null)
        {
            current.EndTask();
        }

        _commands[unit] = command;
        BeginNextTask(unit);
    }

    /// <summary>
    /// The task the unit is doing; null when it has none.
    /// </summary>
    public UnitTask GetCurrentTask(UnitMediator unit)
    {
        UnitTask task;
        _tasks.TryGetValue(unit, out task);
        return task;
    }

    public void CleanUp()
    {
        _updateTask.Stop();
        _commands.Clear();
        _tasks.Clear();
    }

    /// <summary>
    /// A task that ends as it begins makes way for the next at once, as does one that needs a kind
    /// of tool the unit does not hold, which ends unbegun; with none left the unit's command is done.
    /// </summary>
    private void BeginNextTask(UnitMediator unit)
    {
        UnitTask task;
        do
        {
            task = _commands[unit].GetNextTask();
            if (task == null)
            {
                _commands.Remove(unit);
                _tasks.Remove(unit);
                return;
            }

            _tasks[unit] = task;
            if (task.RequiredToolType == null || HoldsTool(unit, task.RequiredToolType))
            {
                task.Begin();
            }
            else
            {
                task.EndTask();
            }
        } while (task.IsFinished);
    }

    /// <summary>
    /// True when the unit is a staff member with a tool of the category in its hands.
    /// </summary>
    private static bool HoldsTool(UnitMediator unit, Fragment.R2.ToolCategory? category)
    {
        var staff = unit as StaffMediator;
        return staff != null && staff.CurrentTool != null && staff.CurrentTool.Model.ToolCategory == category;
    }

    private IEnumerator UpdateTasks()
    {
        while (true)
        {
            foreach (UnitMediator unit in _tasks.Keys.ToList())
            {
                UnitTask task = GetCurrentTask(unit);
                if (task == null)
                    continue;

                if (!task.IsFinished)
                {
                    task.Update();
                }

                // A task whose end gave the unit a new command has been replaced already.
                if (task.IsFinished && GetCurrentTask(unit) == task)
                {
                    BeginNextTask(unit);
                }
            }

            yield return null;
        }
    }
}
