using Fragment.R2.PlayerProgression;

/// <summary>
/// A tender carrying a large water tank.
/// </summary>
public class WaterTender : Vehicle
{
    public WaterTender(VehicleTemplate template)
        : base(template)
    {
    }
}
