public class WaterCarrierMediator : VehicleMediator
{
    public WaterCarrierMediator(WaterCarrier vehicle) : base(vehicle)
    {
    }
}
