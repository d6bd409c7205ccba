/*
 * Mediator for the portable pump; its connection-point base supplies all behaviour.
 */
namespace Fragment.R2
{
    public class PortablePumpMediator : ExtinguishantConnectionPointMediator
    {
        public PortablePumpMediator(PortablePump model) : base(model)
        {
        }
    }
}
