using Fragment.R2.DispatchSystem;
using UnityEngine;

/// <summary>
/// Holds the running game's data; AppManager creates it under the system objects. A new game
/// starts when it wakes; loading a save replaces the data.
/// </summary>
public class GameManager : MonoBehaviour
{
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
}
