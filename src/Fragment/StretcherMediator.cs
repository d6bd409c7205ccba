using Fragment.R2;

namespace Fragment
{
    public class StretcherMediator : ToolMediator
    {
        public StretcherMediator(Stretcher model) : base(model)
        {
        }
    }
}
