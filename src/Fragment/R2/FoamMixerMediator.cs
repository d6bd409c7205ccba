/*
 * Wraps a FoamMixerModel so that ExtinguishingSystem can connect hoses to it.
 */
namespace Fragment.R2
{
    public class FoamMixerMediator : ExtinguishantConnectionPointMediator
    {
        public FoamMixerMediator(FoamMixerModel model) : base(model)
        {
        }
    }
}
