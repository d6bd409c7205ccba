using Fragment.R2.PlayerProgression;

/// <summary>
/// A vehicle carrying water.
/// </summary>
public class WaterCarrier : Vehicle
{
    public WaterCarrier(VehicleTemplate template)
        : base(template)
    {
    }
}
