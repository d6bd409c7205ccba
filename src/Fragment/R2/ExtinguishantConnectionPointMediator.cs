namespace Fragment.R2
{
    /// <summary>
    /// Mediator of a node of the extinguishing network, where hoses are connected.
    /// </summary>
    public abstract class ExtinguishantConnectionPointMediator : ExtinguisherMediator
    {
        protected ExtinguishantConnectionPointMediator(ExtinguishantConnectionPointModel model) : base(model)
        {
        }
    }
}
