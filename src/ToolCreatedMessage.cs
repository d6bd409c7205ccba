/*
 * Carries the tool that was created, set once when the message is made.
 */
using Fragment.R2;

public class ToolCreatedMessage
{
    public ToolCreatedMessage(ToolModel tool)
    {
        Tool = tool;
    }

    public ToolModel Tool { get; private set; }
}
