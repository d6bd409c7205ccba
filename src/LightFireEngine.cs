using Fragment.R2.PlayerProgression;

/// <summary>
/// A small fire engine.
/// </summary>
public class LightFireEngine : Vehicle
{
    public LightFireEngine(VehicleTemplate template)
        : base(template)
    {
    }
}
