using Fragment;
using Fragment.Pathfinding;

/// <summary>
/// A unit's view in a scene. Setting its mediator sets the view up for that unit.
/// </summary>
public abstract class UnitView : InWorldObjectView
{
    private UnitMediator _currentUnitMediator;

    public abstract string ObserverPrefabPath { get; }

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
