/// <summary>
/// Station mediator for a PowderTender, adding nothing to its vehicle base.
/// </summary>
public class StationPowderTenderMediator : StationVehicleMediator
{
    public StationPowderTenderMediator(PowderTender model)
        : base(model)
    {
    }
}
