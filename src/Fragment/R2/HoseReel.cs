/*
 * Defines a hose reel as a fixed node with one input and one output. It is unlimited, and it can't
 * be placed, carried or used quickly. Clone returns a shallow memberwise copy.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Hose reel fixed at the scene: one input and one output.
    /// </summary>
    public class HoseReel : ExtinguishantConnectionPointModel
    {
        public HoseReel()
            : base(1, 1)
        {
            LocalizationKey = "HOSEREEL";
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
            // Shallow copy: any referenced objects stay shared with the original.
            return (HoseReel)MemberwiseClone();
        }
    }
}
