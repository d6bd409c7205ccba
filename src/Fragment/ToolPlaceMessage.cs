/*
 * Message naming a unit and the tool it places. Both values are set once in the constructor and
 * cannot change afterwards.
 */
using Fragment.R2;

namespace Fragment
{
    /// <summary>
    /// The unit places the tool.
    /// </summary>
    public class ToolPlaceMessage
    {
        public ToolPlaceMessage(UnitMediator currentUnit, ToolMediator currentTool)
        {
            CurrentUnit = currentUnit;
            CurrentTool = currentTool;
        }

        public UnitMediator CurrentUnit { get; private set; }
        public ToolMediator CurrentTool { get; private set; }
    }
}
