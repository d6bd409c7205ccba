namespace Fragment.R2.DispatchSystem
{
    /// <summary>
    /// Gives the map's dispatch mediator of a vehicle.
    /// </summary>
    public interface IDispatchMediatorMap
    {
        DispatchVehicleMediator GetMediator(Vehicle vehicle);
    }
}
