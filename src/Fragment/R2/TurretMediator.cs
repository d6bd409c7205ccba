/*
 * Mediator for the roof turret, with no behaviour beyond its connection-point base.
 */
namespace Fragment.R2
{
    public class TurretMediator : ExtinguishantConnectionPointMediator
    {
        public TurretMediator(TurretModel model) : base(model)
        {
        }
    }
}
