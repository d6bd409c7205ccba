/// <summary>
/// A water tender in a mission, shown by a WaterTenderView with an empty AnimationPoint child.
/// </summary>
public class WaterTenderMediator : VehicleMediator
{
    public WaterTenderMediator(WaterTender vehicle) : base(vehicle)
    {
    }

    protected override void CreateVehicleView()
    {
        CreateView<WaterTenderView>(AnimationPointName);
    }
}
