/// <summary>
/// Station mediator for a Firefighter, adding nothing to its staff base.
/// </summary>
public class StationFirefighterMediator : StationStaffMediator
{
    public StationFirefighterMediator(Firefighter model)
        : base(model)
    {
    }
}
