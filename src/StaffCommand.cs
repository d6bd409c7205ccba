/// <summary>
/// Abstract unit command performed by a StaffMediator, which PerformingStaff exposes with that
/// type.
/// </summary>
public abstract class StaffCommand : UnitCommand {
    public StaffCommand() {
    }
    public StaffCommand(StaffMediator performingUnit, ActionTarget target = null) : base(performingUnit, target) {
    }
    public StaffMediator PerformingStaff {
        get {
            // The "as" cast yields null when the unit is not a StaffMediator.
            return PerformingUnit as StaffMediator;
        }
    }
}
