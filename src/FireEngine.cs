using Fragment.R2.PlayerProgression;

/// <summary>
/// The main fire engine.
/// </summary>
public class FireEngine : Vehicle
{
    public FireEngine(VehicleTemplate template)
        : base(template)
    {
    }
}
