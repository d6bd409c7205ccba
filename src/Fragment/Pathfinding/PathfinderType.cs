namespace Fragment.Pathfinding
{
    /// <summary>
    /// The graph a unit moves on; the value is also the graph's bit in a path request's graph mask.
    /// </summary>
    public enum PathfinderType
    {
        Human,
        Vehicle
    }
}
