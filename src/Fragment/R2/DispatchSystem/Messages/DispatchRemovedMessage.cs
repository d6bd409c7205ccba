/*
 * Carries the dispatch that was removed, keeping the reference passed to it.
 */
namespace Fragment.R2.DispatchSystem.Messages
{
    public class DispatchRemovedMessage
    {
        public DispatchRemovedMessage(Dispatch dispatch)
        {
            Dispatch = dispatch;
        }

        public Dispatch Dispatch { get; private set; }
    }
}
