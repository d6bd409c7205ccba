/*
 * Models the defibrillator as a medical-category tool that is limited, placeable, carryable, not
 * fixed and not quickly usable. The constructor fills in its sprite names, localization key and
 * category.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class Defibrillator : ToolModel
    {
        /// <summary>
        /// Its flags match MedTool's, but it derives from ToolModel directly, so it has no
        /// HealAmount or HealRate.
        /// </summary>
        public Defibrillator()
        {
            GUIPicture = "R2_icons_defibrilator";
            CommandSpriteName = "mission2_tool_defibrillator";
            CarriedSpriteName = "mission2_toolicon_defibrillator";
            BaseSpriteName = "defibrillator_icon";
            LocalizationKey = "DEFIBRILLATOR";

            this.SetupToolCategories();
        }

        private void SetupToolCategories()
        {
            this.ToolCategory = ToolCategory.Medical;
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

        public override void Reset()
        {
        }

        public override ToolModel Clone()
        {
            // Shallow copy: reference-typed fields are shared between the original and the clone.
            return (Defibrillator)this.MemberwiseClone();
        }
    }
}
