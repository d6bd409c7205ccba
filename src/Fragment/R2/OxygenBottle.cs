/*
 * Model of an oxygen bottle, a carried rescue tool that is handed out and counted back in by an
 * oxygen bottle storage.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Oxygen bottle for breathing apparatus from an oxygen bottle storage, returned to its storage.
    /// </summary>
    public class OxygenBottle : ToolModel
    {
        public OxygenBottle()
        {
            LocalizationKey = "OXYGENBOTTLE";
            ToolCategory = ToolCategory.Rescue;
        }

        /// <summary>
        /// Limited because bottles come from an OxygenBottleStorage, which gives out at most its
        /// ItemCount of four.
        /// </summary>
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

        /// <summary>
        /// Empty because the bottle has no state of its own; the count left lives in the storage's
        /// mediator.
        /// </summary>
        public override void Reset()
        {
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, which is enough because the bottle adds no fields
        /// to ToolModel.
        /// </summary>
        public override ToolModel Clone()
        {
            return (OxygenBottle)MemberwiseClone();
        }
    }
}
