/// <summary>
/// Mediator for an Engineer; its constructor only passes the staff member to StaffMediator.
/// </summary>
public class EngineerMediator : StaffMediator
{
    public EngineerMediator(Engineer staff) : base(staff)
    {
    }
}
