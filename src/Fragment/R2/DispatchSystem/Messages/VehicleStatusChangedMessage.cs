/*
 * Carries the vehicle whose status changed, keeping the reference passed to it.
 */
namespace Fragment.R2.DispatchSystem.Messages
{
    public class VehicleStatusChangedMessage
    {
        public VehicleStatusChangedMessage(Vehicle vehicle)
        {
            Vehicle = vehicle;
        }

        public Vehicle Vehicle { get; private set; }
    }
}
