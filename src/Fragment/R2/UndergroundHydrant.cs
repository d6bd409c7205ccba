/*
 * Model of the standpipe, a connection point with no input and one output. Its handling flags
 * match PortablePump's exactly.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Standpipe set on an underground hydrant: a water source with one output; carried and placed.
    /// </summary>
    public class UndergroundHydrant : ExtinguishantConnectionPointModel
    {
        /// <summary>
        /// Zero inputs means nothing can be connected upstream of it; its single output is its only
        /// connection.
        /// </summary>
        public UndergroundHydrant()
            : base(0, 1)
        {
            GUIPicture = "R2_icons_undergroundhydrant";
            LocalizationKey = "UNDERGROUNDHYDRANT";
            ToolCategory = ToolCategory.Extinguishing;
        }

        public override bool IsLimited()
        {
            return false;
        }

        /// <summary>
        /// Placeable and carryable but not fixed, so staff move it and set it down, unlike the
        /// vehicle's own pump.
        /// </summary>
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
        /// Shallow copy through MemberwiseClone; the class adds no fields beyond its base.
        /// </summary>
        public override ToolModel Clone()
        {
            return (UndergroundHydrant)MemberwiseClone();
        }
    }
}
