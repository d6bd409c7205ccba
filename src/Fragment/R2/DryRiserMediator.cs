/*
 * Wraps a DryRiser in the connection-point mediator type that ExtinguishingSystem records hoses
 * against.
 */
namespace Fragment.R2
{
    public class DryRiserMediator : ExtinguishantConnectionPointMediator
    {
        public DryRiserMediator(DryRiser model) : base(model)
        {
        }
    }
}
