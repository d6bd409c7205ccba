/// <summary>
/// A water carrier in a mission, shown by a WaterCarrierView with an empty AnimationPoint child.
/// </summary>
public class WaterCarrierMediator : VehicleMediator
{
    public WaterCarrierMediator(WaterCarrier vehicle) : base(vehicle)
    {
    }

    protected override void CreateVehicleView()
    {
        CreateView<WaterCarrierView>(AnimationPointName);
    }
}
