/*
 * Carries the dispatch that was declined, keeping the reference passed to it.
 */
namespace Fragment.R2.DispatchSystem.Messages
{
    public class DispatchDeclinedMessage
    {
        public DispatchDeclinedMessage(Dispatch dispatch)
        {
            Dispatch = dispatch;
        }

        public Dispatch Dispatch { get; private set; }
    }
}
