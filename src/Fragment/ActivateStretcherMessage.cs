namespace Fragment
{
    /// <summary>
    /// The staff member's stretcher is set up and taken into use, or put out of use.
    /// </summary>
    public class ActivateStretcherMessage
    {
        public ActivateStretcherMessage(StaffMediator performingStaff, StretcherMediator stretcherTool, bool isActive)
        {
            PerformingStaff = performingStaff;
            StretcherTool = stretcherTool;
            IsActive = isActive;
        }

        public StaffMediator PerformingStaff { get; private set; }
        public StretcherMediator StretcherTool { get; private set; }
        public bool IsActive { get; private set; }
    }
}
