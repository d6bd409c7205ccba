/// <summary>
/// Station mediator for a FoamTender, adding nothing to its vehicle base.
/// </summary>
public class StationFoamTenderMediator : StationVehicleMediator
{
    public StationFoamTenderMediator(FoamTender model)
        : base(model)
    {
    }
}
