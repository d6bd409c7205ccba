/// <summary>
/// Which tools the mission allows its units.
/// </summary>
public class AllowedToolManager : IManager
{
    public void CleanUp()
    {
    }
}
