/// <summary>
/// Carries the vehicle that was destroyed, set once when the message is made.
/// </summary>
public class VehicleDestroyedMessage
{
    public VehicleDestroyedMessage(Vehicle destroyedVehicle)
    {
        DestroyedVehicle = destroyedVehicle;
    }

    public Vehicle DestroyedVehicle { get; private set; }
}
