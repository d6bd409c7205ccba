/// <summary>
/// Station mediator for a LightFireEngine, adding nothing to its vehicle base.
/// </summary>
public class StationLightFireEngineMediator : StationVehicleMediator
{
    public StationLightFireEngineMediator(LightFireEngine model)
        : base(model)
    {
    }
}
