/*
 * Holds at most one Unit, with a null reference meaning free; only subclasses can place or read
 * it.
 */
using Fragment.Pathfinding;
using UnityEngine;

public abstract class UnitSlot
{
    private Unit _unit;

    public bool IsFree()
    {
        return _unit == null;
    }

    public void SetFree()
    {
        _unit = null;
    }
    
    protected void SetUnit(Unit unit)
    {
        _unit = unit;
    }

    protected Unit GetUnit()
    {
        return _unit;
    }
}
