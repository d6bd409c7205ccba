/*
 * Answers path requests and node queries on the graph of each PathfinderType, and reserves and
 * releases nodes for path users. GetPath gives its result through the callback rather than
 * returning it.
 */
using UnityEngine;

namespace Fragment.Pathfinding
{
    public interface IPathFinder
    {
        void GetPath(Vector3 startPosition, Vector3 endPosition, PathFindingSystem.OnPathCompleted onPathCompleted, PathfinderType pathfinderType);
        Vector3 GetClosestNodePosition(Vector3 position);
        float GetNodeWidth(PathfinderType graphType);
        INode GetClosestNode(Vector3 position, PathfinderType graphType);
        INode GetClosestFreeNode(Vector3 position, IPathUser pathUser, PathfinderType graphType);
        /// <summary>
        /// Returns the nodes it took, to be handed back to ReleaseNodes.
        /// </summary>
        INode[] ReserveNodes(Bounds bounds, Transform trans, IPathUser reserver, params PathfinderType[] graphs);
        void ReleaseNodes(INode[] nodes, IPathUser reserver);
        bool IsClosestNodeReserved(Vector3 position, IPathUser reserver, PathfinderType graphType);
        bool IsClosestNodeWalkable(Vector3 position, IPathUser reserver, PathfinderType graphType);
    }
}
