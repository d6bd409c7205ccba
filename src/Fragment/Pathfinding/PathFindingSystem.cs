using System;
using Fragment.Pathfinding;
using UnityEngine;

/// <summary>
/// The mission's pathfinding service: it makes the path finder of the scene's type and passes the
/// calls on to it.
/// </summary>
public class PathFindingSystem : IManager
{
    public enum PathfindingType
    {
        Astar
    }

    public delegate void OnPathCompleted(Vector3[] path);

    private readonly GraphTypeHolder[] _graphTypes;
    private readonly IPathFinder _pathFinder;

    public PathFindingSystem(PathfindingType pathfindingType, GraphTypeHolder[] graphTypes)
    {
        _graphTypes = graphTypes;
        if (pathfindingType == PathfindingType.Astar)
        {
            _pathFinder = new AstarPathFinder(this);
        }
    }

    /// <summary>
    /// The finder's state goes with the scene's graphs, so there is nothing to let go.
    /// </summary>
    public void CleanUp()
    {
    }

    /// <summary>
    /// The index of the scene's graph of that type; -1 when the scene names none.
    /// </summary>
    public int GetIdByGraphType(PathfinderType graphType)
    {
        var holder = Array.Find(_graphTypes, graphTypeHolder => graphTypeHolder.GraphType == graphType);
        return holder == null ? -1 : holder.GraphId;
    }

    public void GetPath(Vector3 startPosition, Vector3 endPosition, OnPathCompleted onPathCompleted, PathfinderType pathfinderType)
    {
        _pathFinder.GetPath(startPosition, endPosition, onPathCompleted, pathfinderType);
    }

    public Vector3 GetClosestNodePosition(Vector3 position)
    {
        return _pathFinder.GetClosestNodePosition(position);
    }

    public float GetNodeWidth(PathfinderType graphType)
    {
        return _pathFinder.GetNodeWidth(graphType);
    }

    public INode GetClosestNode(Vector3 position, PathfinderType graphType)
    {
        return _pathFinder.GetClosestNode(position, graphType);
    }

    public INode GetClosestFreeNode(Vector3 position, IPathUser pathUser, PathfinderType graphType)
    {
        return _pathFinder.GetClosestFreeNode(position, pathUser, graphType);
    }

    public INode[] ReserveNodes(Bounds bounds, Transform trans, IPathUser reserver, params PathfinderType[] graphs)
    {
        return _pathFinder.ReserveNodes(bounds, trans, reserver, graphs);
    }

    public void ReleaseNodes(INode[] nodes, IPathUser reserver)
    {
        _pathFinder.ReleaseNodes(nodes, reserver);
    }

    public bool IsClosestNodeReserved(Vector3 position, IPathUser reserver, PathfinderType graphType)
    {
        return _pathFinder.IsClosestNodeReserved(position, reserver, graphType);
    }

    public bool IsClosestNodeWalkable(Vector3 position, IPathUser reserver, PathfinderType graphType)
    {
        return _pathFinder.IsClosestNodeWalkable(position, reserver, graphType);
    }
}
