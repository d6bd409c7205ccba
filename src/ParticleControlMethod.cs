/// <summary>
/// What drives a fire's particle controls: the object's fire intensity or its temperature.
/// </summary>
public enum ParticleControlMethod
{
    BasedOnIntensity,
    BasedOnTemperature
}
