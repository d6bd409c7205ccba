/*
 * Models the first-aid kit as a MedTool in the first-aid category. It has its own sprite names and
 * localization key, with a heal amount of 50 and a heal rate of 5.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class MedKit : MedTool
    {
        public MedKit()
        {
            GUIPicture = "R2_icons_firstaidkit";
            CommandSpriteName = "mission2_tool_firstaidkit";
            CarriedSpriteName = "mission2_toolicon_firstaidkit";
            BaseSpriteName = "firstaidkit_icon";
            LocalizationKey = "FIRSTAIDKIT";

            this.SetupToolCategories();
        }

        private void SetupToolCategories()
        {
            this.ToolCategory = ToolCategory.FirstAid;
        }

        public override float HealAmount { get { return 50; } }
        public override float HealRate { get { return 5; } }

        public override void Reset()
        {
        }

        public override ToolModel Clone()
        {
            // MemberwiseClone copies field values only, so reference-typed fields end up shared.
            return (MedKit)this.MemberwiseClone();
        }
    }
}
