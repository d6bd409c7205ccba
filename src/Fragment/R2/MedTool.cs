/*
 * Abstract base for healing tools. Subclasses supply HealAmount and HealRate, and every MedTool
 * reports itself as limited, placeable, carryable, not fixed and not quickly usable unless a
 * subclass overrides these.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public abstract class MedTool : ToolModel
    {
        public abstract float HealAmount { get; }
        public abstract float HealRate { get; }

        protected MedTool()
        {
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
    }
}
