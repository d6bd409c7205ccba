/*
 * Waits until the base TaskTimer reports true, then ends itself and publishes a message to start
 * giving the stored command. EndTask runs before the publish.
 */
using UnityEngine;

/// <summary>
/// Adds command after delay.
/// </summary>
public class AddCommandTask : UnitTask
{
    private UnitCommand _command;

    public AddCommandTask(UnitMediator unit, UnitCommand command) : base(unit, null, null)
    {
        _command = command;
    }

    public override void Update()
    {
        if (TaskTimer())
        {
            EndTask();
            AddCommand();
        }
    }

    private void AddCommand()
    {
        // Skipped when no command was given or the selection moved to another unit while the timer
        // ran.
        if (_command != null &&
            StateObjectHolder.GetActiveStateObjectHolder().GetManager<SelectionSystem>().SelectedUnit.SelectableUnit == PerformingUnit.UnitModel)
        {
            AppManager.EventAggregator.Publish(new Fragment.StartGivingCommandMessage(PerformingUnit, _command));
        }
    }
}
