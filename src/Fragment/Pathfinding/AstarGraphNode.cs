/*
 * Wraps a library graph node and keeps a reservation on it: who holds it, and the node's tags from
 * before, which Release puts back. Reserve with a user fails only when another user holds the
 * node, and a repeat by the holder keeps the first saved tags.
 */
using UnityEngine;
using Pathfinding;

namespace Fragment.Pathfinding
{
    /// <summary>
    /// A node of an A* graph with its reservation. A SetTag reservation gives the node the
    /// reserver's tag until it is released.
    /// </summary>
    public class AstarGraphNode : INode
    {
        private readonly AstarGraph _graph;
        private readonly Node _node;
        /// <summary>
        /// Saved only when a free node is reserved, so that a repeat reservation by the holder
        /// cannot save its own tag here.
        /// </summary>
        private int _tagsBeforeReserve;

        public AstarGraphNode(AstarGraph graph, Node node)
        {
            _graph = graph;
            _node = node;
        }

        public Vector3 Position { get { return _node.position; } }
        public int GraphId { get { return _graph.Id; } }
        public PathfinderType GraphType { get { return _graph.GraphType; } }
        public bool IsWalkable { get { return _node.walkable; } }
        public int Area { get { return _node.area; } }
        public int Tags { get { return _node.tags; } }
        public bool IsReserved { get; private set; }

        /// <summary>
        /// Null while the node is free or reserved without a user.
        /// </summary>
        public IPathUser Reserver { get; private set; }

        public bool IsReservedBy(IPathUser pathUser)
        {
            return IsReserved && Reserver == pathUser;
        }

        public void Reserve()
        {
            // Any earlier holder is dropped and the tags are restored first, so the tags saved
            // next are the node's own.
            Release();
            _tagsBeforeReserve = _node.tags;
            IsReserved = true;
        }

        public bool Reserve(IPathUser pathUser)
        {
            if (IsReserved && Reserver != pathUser)
            {
                return false;
            }

            if (!IsReserved)
            {
                _tagsBeforeReserve = _node.tags;
            }
            IsReserved = true;
            Reserver = pathUser;
            if (pathUser.ReserveAction == ReserveAction.SetTag)
            {
                _node.tags = pathUser.ReservedNodeTag;
            }
            return true;
        }

        public void Release()
        {
            if (IsReserved)
            {
                // For example, tags 0, reserved with tag 3, then released: the tags are 0 again.
                _node.tags = _tagsBeforeReserve;
            }
            IsReserved = false;
            Reserver = null;
        }

        public void Release(IPathUser pathUser)
        {
            // A release by another user leaves the node held.
            if (IsReservedBy(pathUser))
            {
                Release();
            }
        }
    }
}
