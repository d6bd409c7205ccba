using Fragment.R2.PlayerProgression;

/// <summary>
/// A tender carrying foam.
/// </summary>
public class FoamTender : Vehicle
{
    public FoamTender(VehicleTemplate template)
        : base(template)
    {
    }
}
