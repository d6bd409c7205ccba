/*
 * Describes the portable-extinguisher storage as an extinguishing-category Storage that holds four
 * items. It has its own sprite names, localization key and pickup text.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class ExtinguisherStorage : Storage
    {
        public ExtinguisherStorage()
        {
            this.GUIPicture = "R2_icons_extinguisherstorage";
            this.CommandSpriteName = "mission2_tool_extinguisherstorage";
            this.BaseSpriteName = "extinguisherstorage_icon";
            this.CarriedSpriteName = "mission2_toolicon_extinguisher";
            this.LocalizationKey = "EXTINGUISHERSTORAGE";

            this.SetupToolCategories();
        }

        public override int ItemCount
        {
            get { return 4; }
        }

        private void SetupToolCategories()
        {
            this.ToolCategory = ToolCategory.Extinguishing;
        }


        public override ToolModel Clone()
        {
            return (ExtinguisherStorage) this.MemberwiseClone();
        }

        public override string GetPickupToolText()
        {
            // The mission-sheet pickup text is used as a format string, and the localized portable
            // extinguisher name fills {0}. A template that uses a higher placeholder index would
            // make string.Format throw.
            string text = LocalizationHelper.Get("ACTION_PANEL_PICKUP_TOOL", LocalizationHelper.Sheet.Mission);
            string toolName = LocalizationHelper.Get("PORTABLE_EXTINGUISHER_NAME", LocalizationHelper.Sheet.Tools);

            return string.Format(text, toolName);
        }	
    }
}
