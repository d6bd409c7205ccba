public class LadderVehicleMediator : VehicleMediator
{
    public LadderVehicleMediator(LadderVehicle vehicle) : base(vehicle)
    {
    }
}
