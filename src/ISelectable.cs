/// <summary>
/// What the player can select: it stands for a unit.
/// </summary>
public interface ISelectable
{
    Unit SelectableUnit { get; }
}
