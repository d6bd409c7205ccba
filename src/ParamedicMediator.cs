public class ParamedicMediator : StaffMediator
{
    public ParamedicMediator(Paramedic staff) : base(staff)
    {
    }
}
