using Fragment;
using Fragment.Pathfinding;
using UnityEngine;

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

    /// <summary>
    /// Puts the view under the parent, at the position and rotation given in the parent's space
    /// (Self) or the world's.
    /// </summary>
    public void SetTransform(Transform parent, Vector3 position, Quaternion rotation, Space space = Space.Self)
    {
        transform.parent = parent;
        if (space == Space.Self)
        {
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
        else
        {
            transform.position = position;
            transform.rotation = rotation;
        }
    }
}
