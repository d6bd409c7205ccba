/// <summary>
/// Station mediator for an Engineer, adding nothing to its staff base.
/// </summary>
public class StationEngineerMediator : StationStaffMediator
{
    public StationEngineerMediator(Engineer model)
        : base(model)
    {
    }
}
