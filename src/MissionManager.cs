using System.Linq;

/// <summary>
/// The course of the mission being played.
/// </summary>
public class MissionManager : IManager
{
    /// <summary>
    /// The current mission has ended: the staff of its vehicles are told so, the survivors gain
    /// the mission and its experience, each rank upgrade this makes available is offered, and the
    /// game returns to the map.
    /// </summary>
    public void EndMission()
    {
        Mission mission = AppManager.Game.CurrentMission;
        mission.MissionEnded = true;

        Staff[] staffPresent = mission.GetAttendingVehicles().SelectMany(vehicle => vehicle.AssociatedStaff).ToArray();
        AppManager.EventAggregator.Publish(new MissionCompletedMessage(mission, staffPresent));

        foreach (Staff staffMember in staffPresent.Where(staff => !staff.IsDead))
        {
            RankUpgrade[] available = staffMember.RankUpgrades.Where(upgrade => upgrade.IsAvailable(staffMember)).ToArray();
            staffMember.CompletedMissions++;
            staffMember.Experience += mission.Data.Experience;

            foreach (RankUpgrade upgrade in staffMember.RankUpgrades.Where(upgrade => upgrade.IsAvailable(staffMember)).Except(available))
            {
                AppManager.EventAggregator.Publish(new Fragment.RankUpMessage(upgrade));
            }
        }

        GameStateControl.Instance.SetStateByType(GameState.Type.Map);
    }

    public void CleanUp()
    {
    }
}
