/// <summary>
/// A person at the scene of a mission, not one of the player's crew.
/// </summary>
public class Civilian : Unit
{
}
