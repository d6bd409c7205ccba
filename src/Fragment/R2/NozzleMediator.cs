/*
 * Mediator for a nozzle, adding nothing to its connection-point base.
 */
namespace Fragment.R2
{
    public class NozzleMediator : ExtinguishantConnectionPointMediator
    {
        public NozzleMediator(Nozzle model) : base(model)
        {
        }
    }
}
