/*
 * Wraps a MainCoupler so that ExtinguishingSystem can connect hoses to it.
 */
namespace Fragment.R2
{
    public class MainCouplerMediator : ExtinguishantConnectionPointMediator
    {
        public MainCouplerMediator(MainCoupler model) : base(model)
        {
        }
    }
}
