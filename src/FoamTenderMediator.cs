/// <summary>
/// Mediator for a FoamTender; its constructor only passes the vehicle to VehicleMediator.
/// </summary>
public class FoamTenderMediator : VehicleMediator
{
    public FoamTenderMediator(FoamTender vehicle) : base(vehicle)
    {
    }
}
