namespace Fragment.R2
{
    public class StretcherMediator : ToolMediator
    {
        public StretcherMediator(Stretcher model) : base(model)
        {
        }
    }
}
