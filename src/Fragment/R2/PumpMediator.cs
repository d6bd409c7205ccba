/*
 * Mediator for a vehicle's PumpModel, adding nothing to its connection-point base.
 */
namespace Fragment.R2
{
    public class PumpMediator : ExtinguishantConnectionPointMediator
    {
        public PumpMediator(PumpModel model) : base(model)
        {
        }
    }
}
