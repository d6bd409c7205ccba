/// <summary>
/// First aid on a victim; granted by the FirstAidSpecialist talent.
/// </summary>
public class TreatVictimCommand : UnitCommand
{
}
