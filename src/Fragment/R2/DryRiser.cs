/*
 * Defines a dry riser as a fixed node of the extinguishing network. Its tool flags are constants:
 * it is unlimited and fixed, and it can't be placed, carried or used quickly. Clone returns a
 * shallow copy of the model.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Pipe up a building: one input below and one output above.
    /// </summary>
    public class DryRiser : ExtinguishantConnectionPointModel
    {
        public DryRiser()
            : base(1, 1)
        {
            LocalizationKey = "DRYRISER";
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
            // MemberwiseClone copies fields shallowly, so any object the model refers to is shared
            // by the copy and the original.
            return (DryRiser)MemberwiseClone();
        }
    }
}
