/*
 * Models the paramedic kit as a MedTool in the medical category. It inherits MedTool's flags and
 * supplies its own sprite names, localization key and heal values.
 */
namespace Fragment.R2
{
    public class DoctorKit : MedTool
    {
        public DoctorKit()
        {
            GUIPicture = "R2_icons_paramedickit";
            CommandSpriteName = "mission2_tool_paramedickit";
            CarriedSpriteName = "mission2_toolicon_medkit";
            BaseSpriteName = "paramedickit_icon";
            LocalizationKey = "MEDKIT";

            this.SetupToolCategories();
        }

        private void SetupToolCategories()
        {
            this.ToolCategory = ToolCategory.Medical;
        }

        /// <summary>
        /// Twice the first-aid kit's values: a heal amount of 100 against 50, and a heal rate of 10
        /// against 5.
        /// </summary>
        public override float HealAmount { get { return 100; } }
        public override float HealRate { get { return 10; } }

        public override void Reset()
        {
        }

        public override ToolModel Clone()
        {
            return (DoctorKit)this.MemberwiseClone();
        }
    }
}
