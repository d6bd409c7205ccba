using Fragment.R2;

namespace Fragment
{
    /// <summary>
    /// The unit starts or stops using the tool.
    /// </summary>
    public class UseToolMessage
    {
        public UseToolMessage(UnitMediator usingUnit, ToolMediator tool, bool isUsing)
        {
            UsingUnit = usingUnit;
            Tool = tool;
            IsUsing = isUsing;
        }

        public UnitMediator UsingUnit { get; private set; }
        public ToolMediator Tool { get; private set; }
        public bool IsUsing { get; private set; }
    }
}
