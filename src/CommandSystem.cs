/// <summary>
/// Gives the mission's commands to the units that the selection system holds.
/// </summary>
public class CommandSystem : IManager
{
    private readonly SelectionSystem _selectionSystem;

    public CommandSystem(SelectionSystem selectionSystem)
    {
        _selectionSystem = selectionSystem;
    }

    public void CleanUp()
    {
    }
}
