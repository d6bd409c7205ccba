/// <summary>
/// Station mediator for a LadderVehicle, adding nothing to its vehicle base.
/// </summary>
public class StationLadderVehicleMediator : StationVehicleMediator
{
    public StationLadderVehicleMediator(LadderVehicle model)
        : base(model)
    {
    }
}
