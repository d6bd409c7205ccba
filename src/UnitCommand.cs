/// <summary>
/// An order a unit can be given. Talents grant some of them to staff as skills.
/// </summary>
public abstract class UnitCommand
{
}
