using System;

namespace Fragment.R2.EventSystem
{
    /// <summary>
    /// An answer the player can give to an event; some end the game.
    /// </summary>
    [Serializable]
    public class EventResponse
    {
        public bool EndGame;
    }
}
