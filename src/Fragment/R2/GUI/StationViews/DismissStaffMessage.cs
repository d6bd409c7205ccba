namespace Fragment.Pathfinding.Station.Messages
{
    /// <summary>
    /// Asks for a staff member to be dismissed, once the player confirms.
    /// </summary>
    public class DismissStaffMessage
    {
        public DismissStaffMessage(Staff staff)
        {
            Staff = staff;
        }

        public Staff Staff { get; private set; }
    }
}
