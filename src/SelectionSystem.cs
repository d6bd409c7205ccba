/// <summary>
/// The units selected in a state's scene.
/// </summary>
public class SelectionSystem : IManager
{
    public void CleanUp()
    {
    }
}
