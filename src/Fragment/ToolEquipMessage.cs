using Fragment.R2;

namespace Fragment
{
    /// <summary>
    /// The unit takes the tool in hand.
    /// </summary>
    public class ToolEquipMessage
    {
        public ToolEquipMessage(UnitMediator currentUnit, ToolMediator equippedTool)
        {
            CurrentUnit = currentUnit;
            EquippedTool = equippedTool;
        }

        public UnitMediator CurrentUnit { get; private set; }
        public ToolMediator EquippedTool { get; private set; }
    }
}
