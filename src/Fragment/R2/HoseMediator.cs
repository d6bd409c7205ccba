/*
 * Wraps a Hose; ExtinguishingSystem keys its source and target maps on these mediators.
 */
namespace Fragment.R2
{
    public class HoseMediator : ToolMediator
    {
        public HoseMediator(Hose model) : base(model)
        {
        }
    }
}
