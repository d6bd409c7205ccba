// Stand-in for the A* Pathfinding library (outside code): the Seeker that searches a path on a grid
// graph and calls back with it, its start and end point modifier, paths and the list pool.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();

        /// <summary>The stand-in does not recycle paths, so a claim has nothing to hold back.</summary>
        public void Claim(object o)
        {
        }
    }

    public class StartEndModifier
    {
        public enum Exactness
        {
            SnapToNode,
            ClosestOnNode
        }

        public Exactness exactStartPoint;
        public Exactness exactEndPoint;

        /// <summary>The node's position, or the point clamped to the node's square.</summary>
        internal static Vector3 Apply(Exactness exactness, Vector3 point, Node node, float nodeSize)
        {
            if (exactness == Exactness.SnapToNode)
                return node.position;
            float half = nodeSize * 0.5f;
            return new Vector3(Mathf.Clamp(point.x, node.position.x - half, node.position.x + half), node.position.y,
                               Mathf.Clamp(point.z, node.position.z - half, node.position.z + half));
        }
    }

    public class Seeker : MonoBehaviour
    {
        public StartEndModifier startEndModifier = new StartEndModifier();

        /// <summary>
        /// Searches at once on the first grid graph of graphMask (bit i for graph i), between the
        /// walkable nodes nearest the two points, and calls back. The path runs from the start point
        /// over the nodes between to the end point; it is empty when the end cannot be reached.
        /// </summary>
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback, int graphMask)
        {
            var path = new Path();
            NavGraph[] graphs = AstarPath.active.graphs;
            for (int i = 0; i < graphs.Length; i++)
            {
                var grid = graphs[i] as GridGraph;
                if (grid == null || (graphMask & (1 << i)) == 0)
                    continue;
                Node from = grid.GetNearest(start, new NNConstraint()).node, to = grid.GetNearest(end, new NNConstraint()).node;
                List<Node> nodes = from == null || to == null ? null : grid.Search(from, to);
                if (nodes != null)
                {
                    path.vectorPath.Add(StartEndModifier.Apply(startEndModifier.exactStartPoint, start, from, grid.nodeSize));
                    for (int n = 1; n < nodes.Count - 1; n++)
                        path.vectorPath.Add(nodes[n].position);
                    path.vectorPath.Add(StartEndModifier.Apply(startEndModifier.exactEndPoint, end, to, grid.nodeSize));
                }
                break;
            }
            callback(path);
            return path;
        }
    }
}

namespace Pathfinding.Util
{
    public static class ListPool<T>
    {
        private static readonly Stack<List<T>> Pool = new Stack<List<T>>();

        public static List<T> Claim()
        {
            return Pool.Count > 0 ? Pool.Pop() : new List<T>();
        }

        public static List<T> Claim(int capacity)
        {
            List<T> list = Claim();
            if (list.Capacity < capacity)
                list.Capacity = capacity;
            return list;
        }

        public static void Release(List<T> list)
        {
            list.Clear();
            Pool.Push(list);
        }
    }
}
