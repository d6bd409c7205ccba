/// <summary>
/// Carries a vehicle and the mission it entered, both set once when the message is made.
/// </summary>
public class VehicleEnteredMissionMessage
{
    public VehicleEnteredMissionMessage(Vehicle vehicle, Mission mission)
    {
        Vehicle = vehicle;
        Mission = mission;
    }

    public Vehicle Vehicle { get; private set; }

    public Mission Mission { get; private set; }
}
