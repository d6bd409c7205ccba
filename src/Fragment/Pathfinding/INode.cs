/*
 * A graph node as units see it: position, graph, walkability, area, tags, and a reservation that
 * one path user holds at a time.
 */
using UnityEngine;

namespace Fragment.Pathfinding
{
    public interface INode
    {
        Vector3 Position { get; }
        int GraphId { get; }
        PathfinderType GraphType { get; }
        bool IsWalkable { get; }
        int Area { get; }
        int Tags { get; }
        bool IsReserved { get; }

        bool IsReservedBy(IPathUser pathUser);

        /// <summary>
        /// Fails when another user holds the node.
        /// </summary>
        bool Reserve(IPathUser pathUser);

        void Release();
    }
}
