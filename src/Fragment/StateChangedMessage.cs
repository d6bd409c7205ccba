/*
 * Message carrying the game state that is current after a change.
 */
namespace Fragment
{
    public class StateChangedMessage
    {
        public StateChangedMessage(GameState.Type newState)
        {
            NewState = newState;
        }

        public GameState.Type NewState { get; private set; }
    }
}
