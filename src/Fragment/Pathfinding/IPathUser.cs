namespace Fragment.Pathfinding
{
    public interface IPathUser
    {
        ReserveAction ReserveAction { get; set; }

        /// <summary>
        /// The tag that the user's SetTag reservations give nodes; 0 until one is handed out.
        /// </summary>
        int ReservedNodeTag { get; set; }

        /// <summary>
        /// One bit for each node tag the user may walk on.
        /// </summary>
        int TraversableTags { get; }
    }
}
