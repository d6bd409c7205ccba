using System;
using Fragment.Pathfinding;

/// <summary>
/// Names the graph of the scene's AstarPath, by its index, that serves a graph type.
/// </summary>
[Serializable]
public class GraphTypeHolder
{
    public PathfinderType GraphType;
    public int GraphId;
}
