/// <summary>
/// Mediator for a FireEngine; its constructor only passes the vehicle to VehicleMediator.
/// </summary>
public class FireEngineMediator : VehicleMediator
{
    public FireEngineMediator(FireEngine vehicle) : base(vehicle)
    {
    }
}
