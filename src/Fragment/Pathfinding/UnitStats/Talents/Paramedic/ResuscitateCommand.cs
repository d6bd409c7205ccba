/// <summary>
/// Resuscitates a victim; granted by the ACLSTraining talent.
/// </summary>
public class ResuscitateCommand : UnitCommand
{
}
