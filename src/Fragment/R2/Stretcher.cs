/*
 * Model of the stretcher. StretcherMediator gives its view a StretcherAnimator.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Medical tool for carrying a victim: limited, placeable and carried, but not quickly usable.
    /// </summary>
    public class Stretcher : ToolModel
    {
        public Stretcher()
        {
            GUIPicture = "R2_icons_stretcher";
            LocalizationKey = "STRETCHER";
            ToolCategory = ToolCategory.Medical;
        }

        public override bool IsLimited()
        {
            return true;
        }

        public override bool IsPlaceable()
        {
            return true;
        }

        public override bool IsFixed()
        {
            return false;
        }

        public override bool IsQuicklyUsable()
        {
            return false;
        }

        public override bool IsCarryable()
        {
            return true;
        }

        /// <summary>
        /// Empty because the model holds nothing beyond its constructor values and ToolModel's
        /// settable Price and RequiredProgression.
        /// </summary>
        public override void Reset()
        {
        }

        /// <summary>
        /// Shallow copy through MemberwiseClone; Stretcher adds no fields of its own to copy.
        /// </summary>
        public override ToolModel Clone()
        {
            return (Stretcher)MemberwiseClone();
        }
    }
}
