using Fragment;
using Fragment.Pathfinding;

/// <summary>
/// A unit's view in a state's scene. Setting its mediator sets the view up for that unit.
/// </summary>
public class UnitView : InWorldObjectView
{
    private UnitMediator _currentUnitMediator;

    /// <summary>
    /// The prefab that observes this view; the plain view has none.
    /// </summary>
    public virtual string ObserverPrefabPath
    {
        get { return null; }
    }

    public AstarUnitMover Mover { get; protected set; }

    public virtual UnitMediator CurrentUnitMediator
    {
        get { return _currentUnitMediator; }
        set
        {
            _currentUnitMediator = value;
            InitObject();
        }
    }

    protected virtual void InitObject()
    {
    }
}
