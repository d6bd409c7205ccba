/*
 * Task that has a ladder vehicle raise its ladder to a height target. Begin ends the task at once
 * if the unit is not a ladder vehicle, no target is set, or the vehicle stands outside the
 * target's deployment radius. Otherwise it subscribes the ladder view's ReachTarget to
 * StartHeightAccess and raises that event with HeightAccessed as the callback. Update does
 * nothing, so the task finishes only through EndTask in Begin or in HeightAccessed.
 */
using UnityEngine;
using System;

public class AccessHeight : UnitTask
{
    /// <summary>
    /// Starts with an empty handler, so raising the event never hits a null delegate.
    /// </summary>
    public event System.Action<HeightAccessedDelegate, Vector3> StartHeightAccess = delegate { };
    private HeightAccessTarget _target;
    private LadderVehicleMediator _ladderVehicleMediator;

    public AccessHeight(UnitMediator unit, 
        HeightAccessTarget target) : base(unit, target, null)
    {
        _target = target;
        _ladderVehicleMediator = unit as LadderVehicleMediator;
    }

    public VehicleMediator PerformingUnit
    {
        get
        {
            return base.PerformingUnit as VehicleMediator;
        }

        protected set
        {
            base.PerformingUnit = value;
        }
    }

    public override void Begin()
    {
        base.Begin();

        if (_ladderVehicleMediator == null || _target == null)
        {
            EndTask();
            return;
        }

        //If the target is too far away, the vehicle has to drive to it first.
        if (Vector3.Distance(PerformingUnit.CurrentVehicleView.transform.position, _target.driveToPoint) >
             _target.deploymentAreaRadius)
        {
            EndTask();
            return;
        }

        LadderVehicleView ladderVehicleView = PerformingUnit.CurrentView as LadderVehicleView;
        if (ladderVehicleView != null)
        {
            StartHeightAccess += ladderVehicleView.ReachTarget;
        }

        // The view calls HeightAccessed back once the ladder reaches the target, which finishes
        // the task.
        StartHeightAccess(HeightAccessed, Target.Position);
    }

    public override void Update()
    {
        
    }

    public override void End()
    {
        base.End();
    }

    private void HeightAccessed(Vector3 climbStartPosition, Vector3 climbEndPoint)
    {
        LadderVehicleMediator ladder = PerformingUnit as LadderVehicleMediator;
        if (ladder != null)
        {
            // The ladder length passed on is the straight-line distance between the two climb
            // points, e.g. (0,0,0) to (0,12,5) gives 13.
            ladder.LadderSetUp(climbStartPosition, climbEndPoint, 
                                _target.climbToPoint, Vector3.Distance(climbEndPoint, climbStartPosition),
                                _target);  
        }

        _ladderVehicleMediator.IsLadderAccessible = true;
        _target.SetAccessible(true);

        EndTask();
    }
}
