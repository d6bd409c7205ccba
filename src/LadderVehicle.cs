using Fragment.R2.PlayerProgression;

/// <summary>
/// A vehicle with a turntable ladder for height access.
/// </summary>
public class LadderVehicle : Vehicle
{
    public LadderVehicle(VehicleTemplate template)
        : base(template)
    {
    }
}
