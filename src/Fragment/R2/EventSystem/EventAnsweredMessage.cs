/*
 * Carries the response the player chose for an event; that response may end the game.
 */
namespace Fragment.R2.EventSystem
{
    public class EventAnsweredMessage
    {
        public EventAnsweredMessage(EventResponse response)
        {
            Response = response;
        }

        public EventResponse Response { get; private set; }
    }
}
