using Fragment.R2;

namespace Fragment
{
    /// <summary>
    /// The unit puts the tool out of hand.
    /// </summary>
    public class ToolUnequipMessage
    {
        public ToolUnequipMessage(UnitMediator currentUnit, ToolMediator unequippedTool)
        {
            CurrentUnit = currentUnit;
            UnequippedTool = unequippedTool;
        }

        public UnitMediator CurrentUnit { get; private set; }
        public ToolMediator UnequippedTool { get; private set; }
    }
}
