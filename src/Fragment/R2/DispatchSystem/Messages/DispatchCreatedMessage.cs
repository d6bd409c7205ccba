/*
 * Carries a new dispatch; MissionSpawner handles it by giving the dispatch its aggregator and
 * mediator map.
 */
namespace Fragment.R2.DispatchSystem.Messages
{
    public class DispatchCreatedMessage
    {
        public DispatchCreatedMessage(Dispatch dispatch)
        {
            Dispatch = dispatch;
        }

        public Dispatch Dispatch { get; private set; }
    }
}
