using UnityEngine;

/// <summary>
/// A ladder vehicle in a mission. Once its ladder is set up against a height access target, staff
/// can climb it.
/// </summary>
public class LadderVehicleMediator : VehicleMediator
{
    public LadderVehicleMediator(LadderVehicle vehicle) : base(vehicle)
    {
    }

    public bool IsLadderAccessible { get; set; }

    public Vector3 ClimbStartPosition { get; private set; }

    public Vector3 ClimbEndPosition { get; private set; }

    public Vector3 ClimbToPoint { get; private set; }

    public float LadderLength { get; private set; }

    public HeightAccessTarget LadderTarget { get; private set; }

    public void LadderSetUp(Vector3 climbStartPosition, Vector3 climbEndPosition, Vector3 climbToPoint,
                            float ladderLength, HeightAccessTarget target)
    {
        ClimbStartPosition = climbStartPosition;
        ClimbEndPosition = climbEndPosition;
        ClimbToPoint = climbToPoint;
        LadderLength = ladderLength;
        LadderTarget = target;
    }

    protected override void CreateVehicleView()
    {
        CreateView<LadderVehicleView>();
    }
}
