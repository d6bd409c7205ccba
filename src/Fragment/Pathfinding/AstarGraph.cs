using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

namespace Fragment.Pathfinding
{
    /// <summary>
    /// One graph of the scene's AstarPath, by its index there. Each node keeps one wrapper, so its
    /// reservation stays with it.
    /// </summary>
    public class AstarGraph : IGraph
    {
        private readonly Dictionary<Node, AstarGraphNode> _wrappers = new Dictionary<Node, AstarGraphNode>();

        public AstarGraph(int id, PathfinderType graphType, float resolution)
        {
            Id = id;
            GraphType = graphType;
            Resolution = resolution;
        }

        public int Id { get; private set; }
        public PathfinderType GraphType { get; private set; }
        public float Resolution { get; private set; }

        /// <summary>
        /// Looked up on each use: the graph may be made after this wrapper and is scanned when the
        /// scene starts.
        /// </summary>
        public NavGraph WrappedGraph
        {
            get { return AstarPath.active.graphs[Id]; }
        }

        public INode GetNearest(Vector3 position)
        {
            var node = WrappedGraph.GetNearest(position, NNConstraint.None).node;
            return node == null ? null : GetWrapperForNode(node);
        }

        public AstarGraphNode GetWrapperForNode(Node node)
        {
            AstarGraphNode wrapper;
            if (!_wrappers.TryGetValue(node, out wrapper))
            {
                wrapper = new AstarGraphNode(this, node);
                _wrappers.Add(node, wrapper);
            }
            return wrapper;
        }

        public void ReserveNodes(INode[] nodes)
        {
            foreach (AstarGraphNode node in nodes)
            {
                node.Reserve();
            }
        }

        public void ReleaseNodes(INode[] nodes)
        {
            foreach (var node in nodes)
            {
                node.Release();
            }
        }
    }
}
