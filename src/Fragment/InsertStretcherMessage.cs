/*
 * Immutable message pairing the staff member with the stretcher; both properties are set only by
 * the constructor.
 */
namespace Fragment
{
    /// <summary>
    /// The staff member inserts the stretcher.
    /// </summary>
    public class InsertStretcherMessage
    {
        /// <summary>
        /// Neither argument is checked, so either may be null.
        /// </summary>
        public InsertStretcherMessage(StaffMediator performingStaff, StretcherMediator stretcherTool)
        {
            PerformingStaff = performingStaff;
            StretcherTool = stretcherTool;
        }

        public StaffMediator PerformingStaff { get; private set; }
        public StretcherMediator StretcherTool { get; private set; }
    }
}
