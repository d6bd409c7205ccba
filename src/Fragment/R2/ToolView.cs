namespace Fragment.R2
{
    /// <summary>
    /// A tool's view in a mission.
    /// </summary>
    public class ToolView : InWorldObjectView
    {
    }
}
