/// <summary>
/// Concrete unit command that only passes its unit and target to UnitCommand.
/// </summary>
public class TaskContainerCommand : UnitCommand {
    public TaskContainerCommand(UnitMediator unit, ActionTarget target) : base(unit, target) {
    }
}
