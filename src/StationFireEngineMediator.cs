/// <summary>
/// Station mediator for a FireEngine, adding nothing to its vehicle base.
/// </summary>
public class StationFireEngineMediator : StationVehicleMediator
{
    public StationFireEngineMediator(FireEngine model)
        : base(model)
    {
    }
}
