namespace Fragment.R2
{
    /// <summary>
    /// Turret on a vehicle's roof: one input and the final output. It stays on the vehicle.
    /// </summary>
    public class TurretModel : ExtinguishantConnectionPointModel
    {
        public TurretModel()
            : base(1, 0, 1f, 0, true)
        {
            LocalizationKey = "TURRET";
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
            return true;
        }

        public override bool IsCarryable()
        {
            return false;
        }

        public override ToolModel Clone()
        {
            return (TurretModel)MemberwiseClone();
        }
    }
}
