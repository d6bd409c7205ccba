namespace Fragment.R2.EventSystem
{
    /// <summary>
    /// A game event has happened; the parameters fill its text, such as the staff member's name.
    /// </summary>
    public class EventOccuredMessage
    {
        public EventOccuredMessage(GameEvent gameEvent, params string[] parameters)
        {
            Event = gameEvent;
            Parameters = parameters;
        }

        public GameEvent Event { get; private set; }

        public string[] Parameters { get; private set; }
    }
}
