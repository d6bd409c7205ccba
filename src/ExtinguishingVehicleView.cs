/// <summary>
/// The view of a vehicle that carries extinguishant; its target is where hoses take it from.
/// </summary>
public class ExtinguishingVehicleView : VehicleView
{
    protected WaterCarrierTarget _target;

    public VehicleMediator CurrentMediator
    {
        get { return CurrentVehicleMediator; }
    }
}
