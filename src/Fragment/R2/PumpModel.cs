namespace Fragment.R2
{
    /// <summary>
    /// A vehicle's own pump: it holds the vehicle's water, puts it under pressure and feeds it from one
    /// input to two outputs. It stays on the vehicle.
    /// </summary>
    public class PumpModel : ExtinguishantConnectionPointModel
    {
        public PumpModel(float waterCapacity)
            : base(1, 2, 1f, waterCapacity, false, true)
        {
            LocalizationKey = "PUMP";
            ToolCategory = ToolCategory.Extinguishing;
        }

        public override bool IsLimited()
        {
            return false;
        }

        public override bool IsPlaceable()
        {
            return false;
        }

        public override bool IsFixed()
        {
            return true;
        }

        public override bool IsQuicklyUsable()
        {
            return false;
        }

        public override bool IsCarryable()
        {
            return false;
        }

        public override ToolModel Clone()
        {
            return (PumpModel)MemberwiseClone();
        }
    }
}
