/// <summary>
/// The station mediator of a vehicle: its view stands in the vehicle's garage slot.
/// </summary>
public abstract class StationVehicleMediator : StationUnitMediator
{
    protected StationVehicleMediator(Vehicle vehicle)
        : base(vehicle)
    {
    }

    public UnitView VehicleView
    {
        get { return View; }
    }
}
