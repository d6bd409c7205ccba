/// <summary>
/// Mediator for a Civilian; its constructor only passes the unit to UnitMediator.
/// </summary>
public class CivilianMediator : UnitMediator
{
    public CivilianMediator(Civilian civilian) : base(civilian)
    {
    }
}
