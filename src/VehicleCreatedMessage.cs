/// <summary>
/// Carries the vehicle that was created, set once when the message is made.
/// </summary>
public class VehicleCreatedMessage
{
    public VehicleCreatedMessage(Vehicle createdVehicle)
    {
        CreatedVehicle = createdVehicle;
    }

    public Vehicle CreatedVehicle { get; private set; }
}
