/*
 * Mediator for a bottle; the storage's mediator sets its ToolStorage when handing one out.
 */
namespace Fragment.R2
{
    public class OxygenBottleMediator : ToolMediator
    {
        public OxygenBottleMediator(OxygenBottle model) : base(model)
        {
        }
    }
}
