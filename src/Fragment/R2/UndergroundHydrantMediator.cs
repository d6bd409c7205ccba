/*
 * Mediator for the standpipe; its connection-point base supplies all behaviour.
 */
namespace Fragment.R2
{
    public class UndergroundHydrantMediator : ExtinguishantConnectionPointMediator
    {
        public UndergroundHydrantMediator(UndergroundHydrant model) : base(model)
        {
        }
    }
}
