using Fragment.R2.PlayerProgression;

/// <summary>
/// A tender carrying extinguishing powder.
/// </summary>
public class PowderTender : Vehicle
{
    public PowderTender(VehicleTemplate template)
        : base(template)
    {
    }
}
