using Fragment.R2.DispatchSystem;
using UnityEngine;

/// <summary>
/// Holds the running game's data; AppManager creates it under the system objects. A new game
/// starts when it wakes; loading a save replaces the data.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Raised with each member hired.
    /// </summary>
    public static event System.Action<Staff> StaffHired;

    public PlayerData CurrentPlayerData { get; set; }

    /// <summary>
    /// The mission being played or last played; null before the first one.
    /// </summary>
    public Mission CurrentMission { get; set; }

    public DispatchManager Dispatch { get; private set; }

    private void Awake()
    {
        CurrentPlayerData = PlayerData.CreateNewGame();
        Dispatch = new DispatchManager();
    }

    /// <summary>
    /// Takes the member into the player's crew at the station; false (and no StaffHired) when the
    /// station has no free staff slot.
    /// </summary>
    public bool HireStaff(Staff staffMember, Station station)
    {
        if (!CurrentPlayerData.AddStaff(staffMember, station))
        {
            return false;
        }

        if (StaffHired != null)
        {
            StaffHired(staffMember);
        }

        return true;
    }

    /// <summary>
    /// The member leaves the player's crew, its vehicle and its station.
    /// </summary>
    public void DismissStaff(Staff staffMember)
    {
        CurrentPlayerData.DismissStaff(staffMember);
    }
}
