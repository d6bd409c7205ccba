namespace Fragment.R2
{
    /// <summary>
    /// The data of a tool: its pictures, name key, category, price and how it may be handled.
    /// ToolContainer.ConstructTool builds one from a ToolTemplate.
    /// </summary>
    public abstract class ToolModel : IModel
    {
        protected ToolModel()
        {
            LocalizationKey = string.Empty;
        }

        public string GUIPicture { get; protected set; }

        public string CommandSpriteName { get; protected set; }

        public string CarriedSpriteName { get; protected set; }

        public string BaseSpriteName { get; protected set; }

        /// <summary>
        /// The staff animation played with this tool; empty for tools that use the animator's maps.
        /// </summary>
        public string AnimationName { get; protected set; }

        public string LocalizationKey { get; set; }

        public ToolCategory ToolCategory { get; protected set; }

        public int Price { get; set; }

        public int RequiredProgression { get; set; }

        public abstract bool IsLimited();

        public abstract bool IsPlaceable();

        public abstract bool IsFixed();

        public abstract bool IsQuicklyUsable();

        public abstract bool IsCarryable();

        public abstract void Reset();

        public abstract ToolModel Clone();

        /// <summary>
        /// ACTION_PANEL_PICKUP_TOOL with the tool's name (its key plus "_NAME") in its {0}.
        /// </summary>
        public virtual string GetPickupToolText()
        {
            string text = LocalizationHelper.Get("ACTION_PANEL_PICKUP_TOOL", LocalizationHelper.Sheet.Mission);
            string toolName = LocalizationHelper.Get(LocalizationKey + "_NAME", LocalizationHelper.Sheet.Tools);

            return string.Format(text, toolName);
        }
    }
}
