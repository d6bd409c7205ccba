/// <summary>
/// A staff member's view.
/// </summary>
public class StaffView : UnitView
{
    private const string PathToDisplayPrefab = "Prefabs/GUI/Observers/StaffObserver";

    public override string ObserverPrefabPath
    {
        get { return PathToDisplayPrefab; }
    }
}
