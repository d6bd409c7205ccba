namespace Fragment.Pathfinding
{
    /// <summary>
    /// A way between two areas, such as a door; it may be closed.
    /// </summary>
    public interface IAreaConnection
    {
        bool HasArea(IArea area);
        IArea GetAnotherArea(IArea area);
        bool IsAccessible();
    }
}
