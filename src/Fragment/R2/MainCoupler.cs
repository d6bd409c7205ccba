/*
 * Defines the main coupler, a portable node that divides one input into two outputs. The player
 * carries it and places it; it is unlimited but can't be used quickly. Clone returns a shallow
 * memberwise copy.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Divides one input hose into two outputs; carried and placed.
    /// </summary>
    public class MainCoupler : ExtinguishantConnectionPointModel
    {
        public MainCoupler()
            : base(1, 2)
        {
            GUIPicture = "R2_icons_maincoupler";
            LocalizationKey = "MAINCOUPLER";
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
            return (MainCoupler)MemberwiseClone();
        }
    }
}
