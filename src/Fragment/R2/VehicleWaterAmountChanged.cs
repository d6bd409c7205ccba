/*
 * Message carrying a new water amount together with the extinguisher model it belongs to.
 */
namespace Fragment.R2
{
    public class VehicleWaterAmountChanged
    {
        public VehicleWaterAmountChanged(float amount, ExtinguisherModel model)
        {
            Amount = amount;
            Model = model;
        }

        public float Amount { get; private set; }

        public ExtinguisherModel Model { get; private set; }
    }
}
