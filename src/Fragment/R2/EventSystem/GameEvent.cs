using UnityEngine;

namespace Fragment.R2.EventSystem
{
    /// <summary>
    /// Something that happens in the game and that the player is told of (an injury, a recovery, a
    /// funeral); an asset set on the system that raises it.
    /// </summary>
    public class GameEvent : ScriptableObject
    {
    }
}
