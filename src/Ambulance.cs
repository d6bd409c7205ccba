using Fragment.R2.PlayerProgression;

/// <summary>
/// The paramedics' vehicle.
/// </summary>
public class Ambulance : Vehicle
{
    public Ambulance(VehicleTemplate template)
        : base(template)
    {
    }
}
