/// <summary>
/// The view of a vehicle with a turret on its roof.
/// </summary>
public class TurretVehicleView : ExtinguishingVehicleView
{
}
