namespace Fragment.R2
{
    /// <summary>
    /// Hand-held extinguisher from an extinguisher storage: under its own pressure, carried and used
    /// directly, and returned to its storage.
    /// </summary>
    public class PortableExtinguisher : ExtinguisherModel
    {
        public PortableExtinguisher()
            : base(true, 100f, 1f, false)
        {
            CarriedSpriteName = "mission2_toolicon_extinguisher";
            LocalizationKey = "PORTABLE_EXTINGUISHER";
            ToolCategory = ToolCategory.Extinguishing;
        }

        public override bool IsLimited()
        {
            return true;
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
            return (PortableExtinguisher)MemberwiseClone();
        }
    }
}
