/*
 * Message naming a unit and the tool it picks up. Both values are set once in the constructor and
 * cannot change afterwards.
 */
using Fragment.R2;

namespace Fragment
{
    /// <summary>
    /// The unit picks the tool up.
    /// </summary>
    public class ToolPickUpMessage
    {
        public ToolPickUpMessage(UnitMediator currentUnit, ToolMediator currentTool)
        {
            CurrentUnit = currentUnit;
            CurrentTool = currentTool;
        }

        public UnitMediator CurrentUnit { get; private set; }
        public ToolMediator CurrentTool { get; private set; }
    }
}
