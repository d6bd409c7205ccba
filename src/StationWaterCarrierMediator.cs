/// <summary>
/// The station mediator of a water carrier, adding nothing of its own.
/// </summary>
public class StationWaterCarrierMediator : StationVehicleMediator
{
    public StationWaterCarrierMediator(WaterCarrier model)
        : base(model)
    {
    }
}
