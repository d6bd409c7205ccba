namespace Fragment.Pathfinding
{
    /// <summary>
    /// Vehicles drive on the vehicle grid round curved corners. They reserve the human nodes under
    /// them, so that staff step round them, and they make way for staff and other vehicles.
    /// </summary>
    public class AstarVehicleMover : AstarUnitMover
    {
        protected override void Awake()
        {
            base.Awake();
            RepathRate = 1f;
            MinDistanceBetweenPoints = 2f;
            TargetReachedDistance = 0.2f;
            GraphType = PathfinderType.Vehicle;
            UnitSize = 4;
            UnitWidth = 2f;
            SlowDownDistance = 4f;
            AvoidHumans = true;
            AvoidVehicles = true;
            ReserveHumanNodes = true;
            ReserveVehicleNodes = false;
            AvoidanceDistance = 2f;
            UseBezier = true;
        }
    }
}
