/*
 * Wraps a FireHydrant so that ExtinguishingSystem can use it as a hose source.
 */
namespace Fragment.R2
{
    public class FirehydrantMediator : ExtinguishantConnectionPointMediator
    {
        public FirehydrantMediator(FireHydrant model) : base(model)
        {
        }
    }
}
