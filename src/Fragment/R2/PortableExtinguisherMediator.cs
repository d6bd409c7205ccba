/*
 * Mediator for a portable extinguisher, with no behaviour beyond ExtinguisherMediator's.
 */
namespace Fragment.R2
{
    public class PortableExtinguisherMediator : ExtinguisherMediator
    {
        public PortableExtinguisherMediator(PortableExtinguisher model) : base(model)
        {
        }
    }
}
