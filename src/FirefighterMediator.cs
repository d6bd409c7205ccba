/// <summary>
/// Mediator for a Firefighter; its constructor only passes the staff member to StaffMediator.
/// </summary>
public class FirefighterMediator : StaffMediator
{
    public FirefighterMediator(Firefighter staff) : base(staff)
    {
    }
}
