namespace Fragment.Pathfinding
{
    /// <summary>
    /// What reserving a node does besides recording its reserver.
    /// </summary>
    public enum ReserveAction
    {
        OnlySetReserver,
        SetTag
    }
}
