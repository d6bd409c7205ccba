/*
 * Defines a fire hydrant as a fixed node where a hose line starts. It is unlimited, and it can't
 * be placed, carried or used quickly. Clone returns a shallow memberwise copy.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Hydrant standing at the scene: a water source with one output.
    /// </summary>
    public class FireHydrant : ExtinguishantConnectionPointModel
    {
        public FireHydrant()
            : base(0, 1)
        {
            LocalizationKey = "FIREHYDRANT";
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
            // The copy shares any referenced objects with the original, because the clone is
            // shallow.
            return (FireHydrant)MemberwiseClone();
        }
    }
}
