/// <summary>
/// Station mediator for an Ambulance, adding nothing to its vehicle base.
/// </summary>
public class StationAmbulanceMediator : StationVehicleMediator
{
    public StationAmbulanceMediator(Ambulance model)
        : base(model)
    {
    }
}
