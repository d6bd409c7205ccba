namespace Fragment.R2
{
    /// <summary>
    /// End of an attack hose: one input and the final output. It is held while used, not placed.
    /// </summary>
    public class Nozzle : ExtinguishantConnectionPointModel
    {
        public Nozzle()
            : base(1, 0, 1f, 0, true)
        {
            GUIPicture = "R2_icons_nozzle";
            LocalizationKey = "NOZZLE";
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
            return false;
        }

        public override bool IsQuicklyUsable()
        {
            return true;
        }

        public override bool IsCarryable()
        {
            return true;
        }

        public override ToolModel Clone()
        {
            return (Nozzle)MemberwiseClone();
        }
    }
}
