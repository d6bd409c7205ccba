/*
 * Model of the portable pump, a connection point with one input and one output. It has the same
 * five handling flags as UndergroundHydrant: unlimited, placeable, not fixed, not quickly usable,
 * and carryable.
 */
namespace Fragment.R2
{
    /// <summary>
    /// Pump between one input hose and one output hose; carried and placed.
    /// </summary>
    public class PortablePump : ExtinguishantConnectionPointModel
    {
        /// <summary>
        /// Passes only the input and output counts to the base. PumpModel passes six values,
        /// including a water capacity.
        /// </summary>
        public PortablePump()
            : base(1, 1)
        {
            GUIPicture = "R2_icons_portablepump";
            LocalizationKey = "PORTABLEPUMP";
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

        /// <summary>
        /// Not quickly usable, unlike Nozzle, so it counts as a tool that is set down rather than
        /// held.
        /// </summary>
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
            return (PortablePump)MemberwiseClone();
        }
    }
}
