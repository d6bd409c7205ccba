/// <summary>
/// Heals a victim; granted by the ALSTraining talent.
/// </summary>
public class HealCommand : UnitCommand
{
}
