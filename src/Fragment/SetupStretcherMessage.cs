namespace Fragment
{
    /// <summary>
    /// The staff member starts setting up the stretcher.
    /// </summary>
    public class SetupStretcherMessage
    {
        public SetupStretcherMessage(StaffMediator performingStaff, StretcherMediator stretcherTool)
        {
            PerformingStaff = performingStaff;
            StretcherTool = stretcherTool;
        }

        public StaffMediator PerformingStaff { get; private set; }
        public StretcherMediator StretcherTool { get; private set; }
    }
}
