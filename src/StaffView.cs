using Fragment;
using Fragment.Pathfinding;

/// <summary>
/// A staff member's view; it walks with its mover.
/// </summary>
public class StaffView : UnitView
{
    private const string PathToDisplayPrefab = "Prefabs/GUI/Observers/StaffObserver";

    public override string ObserverPrefabPath
    {
        get { return PathToDisplayPrefab; }
    }

    protected override void InitObject()
    {
        base.InitObject();

        Mover = gameObject.GetOrAddComponent<AstarStaffMover>();
        Mover.CurrentUnit = CurrentUnitMediator;
    }
}
