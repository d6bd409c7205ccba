/*
 * Defines the axe as a rescue-category tool model. Its constructor sets three sprite or picture
 * names and the category, and fixed overrides report it as unlimited, not placeable, not fixed,
 * quickly usable and carryable.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class Axe : ToolModel
    {   
        public Axe()
        {
            GUIPicture = "R2_icons_axe";
            CommandSpriteName = "mission2_tool_axe";
            CarriedSpriteName = "mission2_toolicon_axe";

            this.SetupToolCategories();
        }

        private void SetupToolCategories()
        {
            this.ToolCategory = ToolCategory.Rescue;
        }

        public override bool IsLimited()
        {
            return false;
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

        public override void Reset()
        {
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares any reference-typed fields
        /// with this instance.
        /// </summary>
        public override ToolModel Clone()
        {
            return (Axe) this.MemberwiseClone();
        }
    }
}
