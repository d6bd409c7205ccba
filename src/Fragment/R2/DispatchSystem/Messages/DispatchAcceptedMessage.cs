/*
 * Carries the dispatch that was accepted, keeping the reference passed to it.
 */
namespace Fragment.R2.DispatchSystem.Messages
{
    public class DispatchAcceptedMessage
    {
        public DispatchAcceptedMessage(Dispatch dispatch)
        {
            Dispatch = dispatch;
        }

        public Dispatch Dispatch { get; private set; }
    }
}
