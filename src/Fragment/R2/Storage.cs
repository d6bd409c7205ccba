namespace Fragment.R2
{
    /// <summary>
    /// A tool fixed on its vehicle that hands out up to ItemCount items. Staff take items from it;
    /// the storage itself is neither carried nor placed. The count taken is kept by its mediator.
    /// </summary>
    public abstract class Storage : ToolModel
    {
        public abstract int ItemCount { get; }

        public override bool IsLimited()
        {
            return true;
        }

        public override bool IsPlaceable()
        {
            return false;
        }

        public override bool IsFixed()
        {
            return true;
        }

        public override bool IsQuicklyUsable()
        {
            return true;
        }

        public override bool IsCarryable()
        {
            return false;
        }

        public override void Reset()
        {
        }
    }
}
