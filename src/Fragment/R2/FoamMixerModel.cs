/*
 * Defines the foam mixer, a portable node of the extinguishing network. The player carries it and
 * places it; it is unlimited but can't be used quickly. Clone returns a shallow memberwise copy.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Mixes foam into the water between one input and one output; carried and placed.
    /// </summary>
    public class FoamMixerModel : ExtinguishantConnectionPointModel
    {
        public FoamMixerModel()
            : base(1, 1)
        {
            // Of the connection points here, only the placeable, carried ones (this and
            // MainCoupler) set a GUI picture.
            GUIPicture = "R2_icons_foammixer";
            LocalizationKey = "FOAMMIXER";
            ToolCategory = ToolCategory.Extinguishing;
        }

        public override bool IsLimited()
        {
            return false;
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

        public override ToolModel Clone()
        {
            // Shallow copy, so any referenced objects are shared with the original.
            return (FoamMixerModel)MemberwiseClone();
        }
    }
}
