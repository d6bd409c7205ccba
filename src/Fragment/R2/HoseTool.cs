/*
 * Abstract base for hose tools; its Reset does nothing.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public abstract class HoseTool : ToolModel
    {
        protected HoseTool()
        {
        }

        public override void Reset()
        {
        }
    }
}
