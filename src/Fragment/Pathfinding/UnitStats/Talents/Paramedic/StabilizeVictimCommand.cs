/// <summary>
/// Stabilizes a victim; granted by the ALSSpecialist talent.
/// </summary>
public class StabilizeVictimCommand : UnitCommand
{
}
