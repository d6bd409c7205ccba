/// <summary>
/// Mediates a powder tender, adding nothing to the vehicle mediator base.
/// </summary>
public class PowderTenderMediator : VehicleMediator
{
    public PowderTenderMediator(PowderTender vehicle) : base(vehicle)
    {
    }
}
