/// <summary>
/// The course of the mission being played.
/// </summary>
public class MissionManager : IManager
{
    public void CleanUp()
    {
    }
}
