using UnityEngine;

/// <summary>
/// Joins a unit at the station to its view, which stands on the unit's slot. The mediator is the
/// camera target of its unit: the slot's camera values are handed to it when the view is placed.
/// </summary>
public abstract class StationUnitMediator : IMediator, IStationCameraTarget, ISelectable
{
    private Unit _unit;
    private UnitView _view;

    protected StationUnitMediator(Unit unit)
    {
        _unit = unit;
    }

    public Unit SelectableUnit
    {
        get { return _unit; }
    }

    protected UnitView View
    {
        get { return _view; }
    }

    #region Camera target

    /// <summary>
    /// The camera always goes to the unit's floor.
    /// </summary>
    public bool ActivateFloor
    {
        get { return true; }
    }

    public int Floor { get; private set; }
    public float MaxDist { get; private set; }
    public float MinDist { get; private set; }
    public bool AllowRotate { get; private set; }
    public float RotateAngle { get; private set; }
    public float LookAtHeightOffset { get; private set; }
    public Vector3 Position { get; private set; }

    public void InitCameraTarget(int floor, float maxDist, float minDist, bool allowRotate, float rotateAngle, float lookAtHeightOffset, Vector3 position)
    {
        Floor = floor;
        MaxDist = maxDist;
        MinDist = minDist;
        AllowRotate = allowRotate;
        RotateAngle = rotateAngle;
        LookAtHeightOffset = lookAtHeightOffset;
        Position = position;
    }

    #endregion

    public void SelectUnit()
    {
        StateObjectHolder.GetActiveStateObjectHolder().GetManager<SelectionSystem>().SelectUnit(this);
    }

    /// <summary>
    /// The view is made the first time, under the state's objects until it is placed on its slot.
    /// </summary>
    public void ShowView()
    {
        if (_view == null)
        {
            _view = CreateView();
            _view.transform.parent = StateObjectHolder.GetStateObjectParent();
        }

        _view.gameObject.SetActive(true);
    }

    public void HideView()
    {
        if (_view != null)
        {
            _view.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The view shows only while the unit is at the station, not while it is out or injured.
    /// </summary>
    public void UpdateVisibility()
    {
        _view.gameObject.SetActive(_unit.CurrentStatus == Unit.Status.AtStation);
    }

    public void DestroyView()
    {
        if (_view != null)
        {
            Object.Destroy(_view.gameObject);
            _view = null;
        }
    }

    public void Discard()
    {
        _unit = null;
        _view = null;
    }

    /// <summary>
    /// A blank placeholder named after the unit's type; the art is not part of the scripts.
    /// </summary>
    protected virtual UnitView CreateView()
    {
        return new GameObject(_unit.GetType().Name).AddComponent<UnitView>();
    }
}
