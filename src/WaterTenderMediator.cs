public class WaterTenderMediator : VehicleMediator
{
    public WaterTenderMediator(WaterTender vehicle) : base(vehicle)
    {
    }
}
