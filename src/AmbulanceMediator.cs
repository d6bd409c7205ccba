/// <summary>
/// Mediator for an Ambulance; its constructor only passes the vehicle to VehicleMediator.
/// </summary>
public class AmbulanceMediator : VehicleMediator
{
    public AmbulanceMediator(Ambulance vehicle) : base(vehicle)
    {
    }
}
