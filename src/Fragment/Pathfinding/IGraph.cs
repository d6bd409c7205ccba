using UnityEngine;

namespace Fragment.Pathfinding
{
    public interface IGraph
    {
        /// <summary>
        /// The width of a node.
        /// </summary>
        float Resolution { get; }

        INode GetNearest(Vector3 position);
    }
}
