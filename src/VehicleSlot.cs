/// <summary>
/// A station slot holding one vehicle.
/// </summary>
public class VehicleSlot : UnitSlot
{
    public new void SetUnit(Vehicle vehicle)
    {
        base.SetUnit(vehicle);
    }

    public new Vehicle GetUnit()
    {
        return base.GetUnit() as Vehicle;
    }
}
