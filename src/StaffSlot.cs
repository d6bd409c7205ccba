/// <summary>
/// Staff slot that ignores Engineers; these hiding methods apply only when they are called through
/// a StaffSlot reference.
/// </summary>
public class StaffSlot : UnitSlot {
    // ----- PUBLIC METHODS -----
    public StaffSlot() {
        SetUnit(null);
    }

    public StaffSlot(Staff staffMember) {
        SetUnit(staffMember);
    }

    public new void SetUnit(Staff staffMember) {
        if (staffMember is Engineer) return;

        base.SetUnit(staffMember);
    }

    public new Staff GetUnit() {
        return base.GetUnit() as Staff;
    }
}
