/// <summary>
/// A mission has ended; StaffPresent are the staff members who took part in it.
/// </summary>
public class MissionCompletedMessage
{
    public MissionCompletedMessage(Mission mission, Staff[] staffPresent)
    {
        Mission = mission;
        StaffPresent = staffPresent;
    }

    public Mission Mission { get; private set; }

    public Staff[] StaffPresent { get; private set; }
}
