namespace Fragment.R2
{
    /// <summary>
    /// A hose laid between two connection points: it leaves one point's output and enters another's
    /// input. Carried and used directly.
    /// </summary>
    public abstract class Hose : HoseTool
    {
        public enum ConnectionType
        {
            Input,
            Output
        }

        protected Hose()
        {
            ToolCategory = ToolCategory.Extinguishing;
        }

        public override bool IsLimited()
        {
            return false;
        }

        public override bool IsPlaceable()
        {
            return false;
        }

        public override bool IsFixed()
        {
            return false;
        }

        public override bool IsQuicklyUsable()
        {
            return true;
        }

        public override bool IsCarryable()
        {
            return true;
        }

        public override ToolModel Clone()
        {
            return (Hose)MemberwiseClone();
        }
    }
}
