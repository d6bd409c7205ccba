/// <summary>
/// Station mediator for a Paramedic, adding nothing to its staff base.
/// </summary>
public class StationParamedicMediator : StationStaffMediator
{
    public StationParamedicMediator(Paramedic model)
        : base(model)
    {
    }
}
