/*
 * Models the connecting hose as an extinguishing-category HoseTool that is unlimited, not
 * placeable, not fixed, quickly usable and carryable.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class ConnectingHose : HoseTool
    {
        public ConnectingHose()
        {
            // Only the GUI picture is set. This class never assigns the command, carried or base
            // sprite names.
            GUIPicture = "R2_icons_connectinghose";
            SetupToolCategories();
        }

        private void SetupToolCategories()
        {
            this.ToolCategory = ToolCategory.Extinguishing;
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

        public override ToolModel Clone()
        {
            // Shallow copy through MemberwiseClone, so reference-typed fields are shared with the
            // original.
            return (ConnectingHose)this.MemberwiseClone();
        }
    }
}
