using System.Linq;

/// <summary>
/// The course of the mission being played.
/// </summary>
public class MissionManager : IManager
{
    /// <summary>
    /// The current mission has ended: the staff of its vehicles are told so and the game returns
    /// to the map.
    /// </summary>
    public void EndMission()
    {
        Mission mission = AppManager.Game.CurrentMission;
        mission.MissionEnded = true;

        Staff[] staffPresent = mission.GetAttendingVehicles().SelectMany(vehicle => vehicle.AssociatedStaff).ToArray();
        AppManager.EventAggregator.Publish(new MissionCompletedMessage(mission, staffPresent));

        GameStateControl.Instance.SetStateByType(GameState.Type.Map);
    }

    public void CleanUp()
    {
    }
}
