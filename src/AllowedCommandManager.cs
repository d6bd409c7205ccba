/// <summary>
/// Which commands the mission allows its units.
/// </summary>
public class AllowedCommandManager : IManager
{
    public void CleanUp()
    {
    }
}
