/// <summary>
/// The station mediator of a water tender, adding nothing of its own.
/// </summary>
public class StationWaterTenderMediator : StationVehicleMediator
{
    public StationWaterTenderMediator(WaterTender model)
        : base(model)
    {
    }
}
