/*
 * Wraps a HoseReel so that ExtinguishingSystem can connect hoses to it.
 */
namespace Fragment.R2
{
    public class HoseReelMediator : ExtinguishantConnectionPointMediator
    {
        public HoseReelMediator(HoseReel model) : base(model)
        {
        }
    }
}
