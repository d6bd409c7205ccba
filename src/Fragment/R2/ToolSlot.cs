/*
 * Holds at most one tool model, and SetTool replaces any tool already held without checking. A
 * slot is free when that reference is null, so SetTool(null) frees it just like SetFree.
 */
namespace Fragment.R2
{
    public class ToolSlot
    {
        private ToolModel _tool;

        public ToolSlot()
        {
        }

        public bool IsFree()
        {
            return _tool == null;
        }


        public void SetFree()
        {
            _tool = null;
        }

        public void SetTool(ToolModel unit)
        {
            _tool = unit;
        }

        public ToolModel GetTool()
        {
            return _tool;
        }
    }
}
