/// <summary>
/// Mediates a light fire engine, adding nothing to the vehicle mediator base.
/// </summary>
public class LightFireEngineMediator : VehicleMediator
{
    public LightFireEngineMediator(LightFireEngine vehicle) : base(vehicle)
    {
    }
}
