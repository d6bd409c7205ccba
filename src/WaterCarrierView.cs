/*
 * Adds a water carrier target on the animation point, which base InitObject must set first, and
 * exposes it as the highlight target; setting the unit mediator points that target at this object
 * and the associated pump.
 */
using UnityEngine;
using Fragment;
using Fragment.Pathfinding;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Messages;

public class WaterCarrierView : ExtinguishingVehicleView
{
    protected override void InitObject()
    {
        base.InitObject();
        _target = _animationPoint.gameObject.GetOrAddComponent<WaterCarrierTarget>();
        VehicleTarget = _target;
    }

    public override UnitMediator CurrentUnitMediator
    {
        get
        {
            return base.CurrentUnitMediator;
        }
        set
        {
            base.CurrentUnitMediator = value;
            _target.SetTargetObject(gameObject, CurrentMediator.AssociatedPump);
        }
    }
}
