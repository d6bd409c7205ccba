/*
 * Adapts the A* Pathfinding Project library to the game's IPathFinder interface, using two wrapped
 * graphs, human and vehicle, whose ids come from the pathfinding system when the object is built.
 * Path requests go through one lazily created Seeker and hand their points back through a single
 * stored callback. Reservation calls turn a width and height box, a bounds footprint or an
 * oriented box into graph nodes, then pass them to the graphs or to each node to reserve or
 * release. Reservers that use tags are given a tag number on the way. A reusable spiral search
 * finds nearby free or walkable nodes and gives up after more than 100 probes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pathfinding;
using Pathfinding.Util;

namespace Fragment.Pathfinding
{
    public class AstarPathFinder : IPathFinder
    {
        /// <summary>
        /// Mask with the low eight bits set (0xFF).
        /// </summary>
        public const int DefaultPassableTags = 255;
        /// <summary>
        /// Offset added to a reserver's list index to form its tag, so custom tags never fall below
        /// 10.
        /// </summary>
        public const int CustomTagStart = 10;

        /// <summary>
        /// Created on first use by CurrentSeeker; every path request shares this one Seeker.
        /// </summary>
        private Seeker _seeker;

        private AstarGraph _humanGraph;
        private AstarGraph _vehicleGraph;
        /// <summary>
        /// Only one callback is held: each GetPath call replaces it, and PathCompleted invokes
        /// whichever one is stored when a path finishes.
        /// </summary>
        private PathFindingSystem.OnPathCompleted _onCurrentPathCompleted;
        private PathFindingSystem _activePathfindingSystem;
        /// <summary>
        /// Reused by AddContainedNodes for every oriented-box query, with its eight corners
        /// overwritten each time.
        /// </summary>
        private GraphUpdateShape _shape;
        /// <summary>
        /// A reserver's position in this list fixes its tag.
        /// </summary>
        private List<IPathUser> _tagList = new List<IPathUser>();
        /// <summary>
        /// One search shared by GetClosestFreeNode and GetClosestWalkableNode; each of them
        /// restarts it with StartSearch.
        /// </summary>
        private SpiralSearch _spiralSearch = new SpiralSearch();

        public AstarPathFinder(PathFindingSystem pathfindingSystem)
        {
            _activePathfindingSystem = pathfindingSystem;
            // Graph ids are read through ActivePathfindingSystem here, so an active system must be
            // reachable when the object is built.
            CreateGraph();
        }

        private Seeker CurrentSeeker
        {
            get
            {
                if (_seeker == null)
                {
                    var seekerObject = new GameObject("Seeker");

                    _seeker = seekerObject.AddComponent<Seeker>();
                    // ClosestOnNode snaps both path ends to the nearest point on the start and end
                    // nodes instead of the raw positions.
                    _seeker.startEndModifier.exactEndPoint = StartEndModifier.Exactness.ClosestOnNode;
                    _seeker.startEndModifier.exactStartPoint = StartEndModifier.Exactness.ClosestOnNode;
                }

                return _seeker;
            }
        }

        protected PathFindingSystem ActivePathfindingSystem
        {
            get
            {
                // A null system from the constructor is looked up from the active state holder on
                // first access; if none is active the property stays null and the lookup repeats
                // on the next access.
                if (_activePathfindingSystem == null)
                {
                    var sceneHolder = StateObjectHolder.GetActiveStateObjectHolder();
                    if (sceneHolder != null)
                    {
                        _activePathfindingSystem = sceneHolder.GetManager<PathFindingSystem>();
                    }
                }

                return _activePathfindingSystem;
            }
        }

        public void UpdateReserveTag(IPathUser pathUser)
        { 
            // Only users asking for SetTag get a tag, and a tag already above zero is kept, so
            // calling this again for the same user changes nothing.
            if (pathUser == null || pathUser.ReserveAction != ReserveAction.SetTag || pathUser.ReservedNodeTag > 0) return;

            // The tag is the user's index in the list plus CustomTagStart, so the tenth user added
            // (index 9) gets tag 19; a user keeps its index, and the index of a user whose object
            // is destroyed goes to the next new user, so tags stay within the 32 a node holds.
            var index = _tagList.IndexOf(pathUser);
            if (index < 0)
            {
                // The cast is needed because Unity's overloaded == reports a destroyed object as
                // null, while comparing through the interface would test only the plain reference.
                index = _tagList.FindIndex(user => user is UnityEngine.Object && (UnityEngine.Object)user == null);
                if (index < 0)
                {
                    index = _tagList.Count;
                    _tagList.Add(pathUser);
                }
                else
                {
                    _tagList[index] = pathUser;
                }
            }
            pathUser.ReservedNodeTag = CustomTagStart + index;
        }

        public Vector3 GetClosestNodePosition(Vector3 position)
        {
            return GetClosestNodePosition(position, false);
        }
        public Vector3 GetClosestNodePosition(Vector3 position, bool isNodeFree)
        {
            // With isNodeFree false no walkability filter applies and the nearest node of any kind
            // wins; with true, only walkable nodes are candidates.
            var constraint = new NNConstraint();
            constraint.walkable = isNodeFree;
            constraint.area = -1;
            constraint.constrainArea = false;
            constraint.constrainDistance = false;
            constraint.constrainTags = false;
            constraint.constrainWalkability = isNodeFree;

            var nearest = AstarPath.active.GetNearest(position, constraint);
            // clampedPosition is the point on the chosen node closest to the query position.
            return nearest.clampedPosition;
        }

        public void GetPath(Vector3 startPosition, Vector3 endPosition, PathFindingSystem.OnPathCompleted onPathCompleted, PathfinderType pathfinderType)
        {
            // One bit is set, at the position of the type's enum value: a value of 1 gives mask 2.
            // It is passed as the Seeker's int mask argument.
            var tags = 1 << (int)pathfinderType;

            _onCurrentPathCompleted = onPathCompleted;

            CurrentSeeker.StartPath(startPosition, endPosition, PathCompleted, tags);
        }

        public INode[] ReserveNodes(Bounds bounds, Transform trans, IPathUser reserver, params PathfinderType[] graphs)
        {
            // Pooled list; it is copied to an array before being released, because the pool may
            // hand it out again.
            var containedNodes = ListPool<INode>.Claim();
            var graphRef = GetGraphs(graphs);
            for (int i = 0; i < graphRef.Count; i++)
            {
                var graph = graphRef[i];
                AddContainedNodes(containedNodes, bounds, trans, graph);
            }

            ReserveNodes(containedNodes, reserver);
            var nodes = containedNodes.ToArray();

            ListPool<INode>.Release(containedNodes);

            return nodes;
        }
        private void AddContainedNodes(List<INode> list, Bounds bounds, Transform trans, AstarGraph graph)
        {
            var gridGraph = graph.WrappedGraph as GridGraph;
            if (gridGraph == null)
            {
                Debug.LogWarning("Reserving nodes by OBB only works with grid graphs");
                return;
            }

            // Created once and reused; convex is set so the eight corners describe a solid box.
            _shape = _shape ?? new GraphUpdateShape { convex = true, points = new Vector3[8] };

            var matrix = trans.localToWorldMatrix;
            // The bits of i pick the sign on each axis, so the eight passes cover every corner: i
            // = 5 (binary 101) negates x and z.
            for (int i = 0; i < 8; i++)
            {
                Vector3 half = bounds.extents;
                // Extents grow by half a node width on each axis so that nodes straddling the box
                // edge are caught; resolution 2 with extents (1,1,1) gives (2,2,2).
                half.x += graph.Resolution * 0.5f;
                half.y += graph.Resolution * 0.5f;
                half.z += graph.Resolution * 0.5f;

                if ((i & 0x1) != 0) half.x = -half.x;
                if ((i & 0x2) != 0) half.y = -half.y;
                if ((i & 0x4) != 0) half.z = -half.z;
                // Corners are built in the transform's local space and moved to world space, so
                // the rotation and scale of trans orient the box.
                _shape.points[i] = matrix.MultiplyPoint3x4(bounds.center + half);
            }
            // Reassigning the array runs the property setter, which with convex set rebuilds the
            // hull from the new corners; the element writes above do not trigger it.
            _shape.points = _shape.points;

            var nodes = gridGraph.GetNodesInArea(_shape);
            for (int i = 0; i < nodes.Count; i++)
            {
                list.Add(graph.GetWrapperForNode(nodes[i]));
            }
            // GetNodesInArea hands back a pooled list, which is returned once its nodes are
            // wrapped.
            ListPool<global::Pathfinding.Node>.Release(nodes);
        }
        private IEnumerable<INode> GetNodesUnderShape(AstarGraph graph, GraphUpdateShape shape)
        {
            var gridGraph = graph.WrappedGraph as GridGraph;
            if (gridGraph == null)
            {
                Debug.LogWarning("Reserving nodes by shape only works with grid graphs");
                return null;
            }

            // Returns null for non-grid graphs; otherwise the wrapping is deferred until the
            // result is enumerated.
            return gridGraph.GetNodesInArea(shape).Select(node => graph.GetWrapperForNode(node));
        }

        public INode[] ReserveNodes(Vector3 center, int width, int height, params PathfinderType[] graphs)
        {
            var containedNodes = GetAllNodes(center, width, height, graphs);

            // No reserver is passed, so UpdateReserveTag exits at once and every node gets the
            // reserver-less Reserve().
            ReserveNodes(containedNodes);
            return containedNodes.ToArray();
        }
        public INode[] ReserveNodes(Vector3 center, Bounds bounds, params PathfinderType[] graphs)
        {
            var containedNodes = GetAllNodes(center, bounds, graphs);

            ReserveNodes(containedNodes);
            return containedNodes.ToArray();
        }
        public INode[] ReserveNodes(Vector3 center, int width, int height, IPathUser reserver, params PathfinderType[] graphs)
        {
            var containedNodes = GetAllNodes(center, width, height, graphs);

            ReserveNodes(containedNodes, reserver);
            return containedNodes.ToArray();
        }
        public INode[] ReserveNodes(Vector3 center, Bounds bounds, IPathUser reserver, params PathfinderType[] graphs)
        {
            var containedNodes = GetAllNodes(center, bounds, graphs);

            ReserveNodes(containedNodes, reserver);
            return containedNodes.ToArray();
        }

        public INode[] ReleaseNodes(Vector3 center, int width, int height, params PathfinderType[] graphs)
        {
            var containedNodes = GetAllNodes(center, width, height, graphs);

            ReleaseNodes(containedNodes);
            return containedNodes.ToArray();
        }


        public INode[] ReleaseNodes(Vector3 center, int width, int height, IPathUser reserver, params PathfinderType[] graphs)
        {
            var containedNodes = GetAllNodes(center, width, height, graphs);
            
            ReleaseNodes(containedNodes, reserver);
            return containedNodes.ToArray();
        }

        public void ReserveNodes(INode[] nodes)
        {
            INode[] humanNodes, vehicleNodes;
            // SortNodes drops nodes from neither graph, so such nodes are neither reserved nor
            // released.
            SortNodes(nodes, out humanNodes, out vehicleNodes);

            _humanGraph.ReserveNodes(humanNodes);
            _vehicleGraph.ReserveNodes(vehicleNodes);
        }
        public void ReleaseNodes(INode[] nodes)
        {
            INode[] humanNodes, vehicleNodes;
            SortNodes(nodes, out humanNodes, out vehicleNodes);

            _humanGraph.ReleaseNodes(humanNodes);
            _vehicleGraph.ReleaseNodes(vehicleNodes);
        }
        public void ReleaseNodes(INode[] nodes, IPathUser reserver)
        {
            // Unlike the overload above, this releases each node directly for the given reserver
            // instead of going through the graphs.
            for (int i = 0; i < nodes.Length; i++)
            {
                var node = nodes[i] as AstarGraphNode;
                node.Release(reserver);
            }
        }

        public bool IsClosestNodeReserved(Vector3 position, IPathUser reserver, PathfinderType graphType)
        {
            var graph = GetGraphByType(graphType);
            var node = graph.GetNearest(position);

            // True only when someone other than reserver holds the node; a node reserved by
            // reserver itself counts as free.
            return node.IsReserved && !node.IsReservedBy(reserver);
        }

        public bool IsClosestNodeWalkable(Vector3 position)
        {
            // Queries the global AstarPath across all graphs and ignores reservations.
            return AstarPath.active.GetNearest(position).node.walkable;
        }
        public bool IsClosestNodeWalkable(Vector3 position, PathfinderType graphType)
        {
            var graph = GetGraphByType(graphType);
            var node = graph.GetNearest(position);

            // A null node yields false; a reservation by anyone, the caller included, makes the
            // node count as unwalkable here.
            return node == null ? false : (node.IsWalkable && !node.IsReserved);
        }
        public bool IsClosestNodeWalkable(Vector3 position, IPathUser reserver, PathfinderType graphType)
        {
            var graph = GetGraphByType(graphType);
            var node = graph.GetNearest(position);

            // node.Tags is a tag number turned into a one-bit mask: tag 12 gives 4096. The node
            // passes only if that bit is in reserver.TraversableTags; reservations themselves are
            // not checked.
            var nodeTagMask = node == null ? 0 : 1 << node.Tags;

            return node == null ? false : node.IsWalkable && ((reserver.TraversableTags & nodeTagMask) != 0);
        }

        public float GetNodeWidth(PathfinderType graphType)
        {
            var graph = GetGraphByType(graphType);
            if (graph != null)
            { 
                return graph.Resolution;
            }
            // -1 marks a graph type this class does not hold.
            return -1f;
        }

        public INode GetClosestNode(Vector3 position, PathfinderType graphType)
        {
            var graph = GetGraphByType(graphType);
            if (graph != null)
            {
                return graph.GetNearest(position);
            }
            return null;
        }
        public INode GetClosestFreeNode(Vector3 position, IPathUser pathUser, PathfinderType graphType)
        {
            var graph = GetGraphByType(graphType);
            _spiralSearch.StartSearch(graph, position);

            var node = _spiralSearch.GetNextNode();
            // The first node's Area becomes the target, so later candidates in another connected
            // area are skipped.
            var area = node.Area;

            // The first node always matches its own area, so it is returned at once when it is
            // free or reserved by pathUser.
            while (node.Area != area || (node.IsReserved && !node.IsReservedBy(pathUser)))
            {
                // The limit is checked before each new probe, so at most 101 nodes are fetched
                // before null comes back.
                if (_spiralSearch.NodesSearched > 100)
                {
                    return null;
                }
                node = _spiralSearch.GetNextNode();
            }

            return node;
        }
        public INode GetClosestWalkableNode(INode node, PathfinderType graphType)
        {
            // A node already in the requested graph and walkable is returned unchanged, with no
            // search.
            if (node.GraphType == graphType && node.IsWalkable)
            {
                return node;
            }

            var graph = GetGraphByType(graphType);
            // The spiral starts at offset zero, so the first probe is the target graph's node
            // nearest node.Position. Area and reservations are ignored here; only walkability
            // counts.
            _spiralSearch.StartSearch(graph, node.Position);

            do
            {
                if (_spiralSearch.NodesSearched > 100)
                {
                    return null;
                }
                node = _spiralSearch.GetNextNode();
            } while (!node.IsWalkable);

            return node;
        }

        private void CreateGraph()
        {
            var humanGraphId = ActivePathfindingSystem.GetIdByGraphType(PathfinderType.Human);
            // The human graph gets 1f and the vehicle graph 2f as the third argument; the samplers
            // below step by each graph's Resolution.
            _humanGraph = new AstarGraph(humanGraphId, PathfinderType.Human, 1f);

            var vehicleGraphId = ActivePathfindingSystem.GetIdByGraphType(PathfinderType.Vehicle);
            _vehicleGraph = new AstarGraph(vehicleGraphId, PathfinderType.Vehicle, 2f);
        }

        private void SortNodes(INode[] nodes, out INode[] humanNodes, out INode[] vehicleNodes)
        {
            // Lists are claimed with the input length as capacity, copied to the out arrays, then
            // returned to the pool.
            var humanNodesTemp = ListPool<INode>.Claim(nodes.Length);
            var vehicleNodesTemp = ListPool<INode>.Claim(nodes.Length);
            for (int i = 0; i < nodes.Length; i++)
            {
                var node = nodes[i];
                // Nodes are assigned by GraphId; a node matching neither graph is skipped.
                if (node.GraphId == _humanGraph.Id)
                {
                    humanNodesTemp.Add(node);
                }
                else if (node.GraphId == _vehicleGraph.Id)
                {
                    vehicleNodesTemp.Add(node);
                }
            }

            humanNodes = humanNodesTemp.ToArray();
            vehicleNodes = vehicleNodesTemp.ToArray();

            ListPool<INode>.Release(humanNodesTemp);
            ListPool<INode>.Release(vehicleNodesTemp);
        }

        private List<INode> GetNodes(Vector3 center, int width, int height, IGraph graph)
        {
            var nodes = new List<INode>();
            // Samples a width by height area around center in one-node steps, and width/2 is
            // integer division. Width 5, height 3, resolution 1 give x offsets -2..2 and z offsets
            // -1..1, 15 samples; resolution 2 with width 4 gives x offsets -2 and 0.
            for (int zz = 0; zz < height; zz += (int)graph.Resolution)
            {
                for (int xx = 0; xx < width; xx += (int)graph.Resolution)
                {
                    var nodePos = center;
                    nodePos.x = nodePos.x - width / 2 + xx;
                    nodePos.z = nodePos.z - height / 2 + zz;

                    var node = graph.GetNearest(nodePos);
                    if (node != null)
                    {
                        // AddUnique stops several samples that snap to the same node from adding
                        // it twice.
                        nodes.AddUnique(node);
                    }
                }
            }

            return nodes;
        }

        private List<INode> GetNodes(Vector3 center, Bounds bounds, IGraph graph)
        {
            var nodes = new List<INode>();

            // Only the x/z footprint of bounds is used; center contributes just its y to each
            // sample.
            float startX = bounds.center.x - bounds.extents.x;
            float startZ = bounds.center.z - bounds.extents.z;
            float endX = bounds.center.x + bounds.extents.x;
            float endZ = bounds.center.z + bounds.extents.z;

            // Half-node steps with inclusive ends: extents.x 1 and resolution 1 give x samples at
            // -1, -0.5, 0, 0.5 and 1 around bounds.center, so the gap between samples never spans
            // a whole node width.
            for (float xx = startX; xx <= endX; xx += graph.Resolution / 2)
            {
                for (float zz = startZ; zz <= endZ; zz += graph.Resolution / 2)
                {
                    var nodePos = center;
                    nodePos.x = xx;
                    nodePos.z = zz;

                    var node = graph.GetNearest(nodePos);
                    if (node != null)
                    {
                        nodes.AddUnique(node);
                    }
                }
            }

            return nodes;
        }

        private static void SetNodesWalkable(Vector3[] nodes, bool isWalkable)
        {
            foreach (var node in nodes)
            {
                // Changes the walkable flag of the nearest node in any graph, through the global
                // AstarPath.
                AstarPath.active.GetNearest(node).node.walkable = isWalkable;
            }
        }

        private AstarGraph GetGraphByType(PathfinderType type)
        {
            // The human graph is checked first; a type matching neither graph returns null.
            if (_humanGraph.GraphType == type)
                return _humanGraph;
            else if (_vehicleGraph.GraphType == type)
                return _vehicleGraph;

            return null;
        }
        private List<AstarGraph> GetGraphs(PathfinderType[] graphs)
        {
            var checkedGraphs = new List<AstarGraph>();
            for(int i = 0; i < graphs.Length; i++)
            {
                var graph = GetGraphByType(graphs[i]);
                if (graph != null)
                {
                    // Repeated or unknown types in the request add nothing, and the graphs keep
                    // the order in which they were first requested.
                    checkedGraphs.AddUnique(graph);
                }
            }
            return checkedGraphs;
        }

        private List<INode> GetAllNodes(Vector3 center, int width, int height, PathfinderType[] graphs)
        {
            var checkedGraphs = GetGraphs(graphs);

            var containedNodes = new List<INode>();
            foreach (var graph in checkedGraphs)
            {
                // Each graph's nodes are appended in turn; nodes of different graphs are distinct
                // wrappers, so no cross-graph de-duplication is done.
                containedNodes.AddRange(GetNodes(center, width, height, graph));
            }
            return containedNodes;
        }
        private List<INode> GetAllNodes(Vector3 center, Bounds bounds, PathfinderType[] graphs)
        {
            var checkedGraphs = GetGraphs(graphs);

            var containedNodes = new List<INode>();
            foreach (var graph in checkedGraphs)
            {
                containedNodes.AddRange(GetNodes(center, bounds, graph));
            }
            return containedNodes;
        }
        private void ReserveNodes(List<INode> nodes, IPathUser reserver = null)
        {
            // The tag is assigned before any node is reserved, so the reserver already carries it
            // when Reserve runs.
            UpdateReserveTag(reserver);
            
            for (int i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i] as AstarGraphNode;
                // Entries that are not AstarGraphNode are skipped.
                if(node != null)
                {
                    if (reserver != null)
                    {
                        node.Reserve(reserver);
                    }
                    else
                    {
                        node.Reserve();
                    }
                }
            }
        }
        private static void ReleaseNodes(List<INode> nodes, IPathUser reserver = null)
        {
            foreach (var n in nodes)
            {
                var node = n as AstarGraphNode;
                if (node != null)
                {
                    if (reserver != null)
                    {
                        node.Release(reserver);
                    }
                    else
                    {
                        node.Release();
                    }
                }
            }
        }

        private void PathCompleted(Path path)
        {
            // Claiming the path keeps the library from recycling it while its points are copied
            // for the stored callback.
            path.Claim(this);
            _onCurrentPathCompleted(path.vectorPath.ToArray());
        }

        /// <summary>
        /// Walks a square spiral outward from a start point on a grid of node-width steps and
        /// returns the graph's nearest node at each grid point.
        /// </summary>
        private class SpiralSearch
        {
            private IGraph _graph;
            private Vector3 _forward;
            private Vector3 _right;
            private Vector3 _position;
            /// <summary>
            /// Length of the current straight run; it grows by one after every second turn.
            /// </summary>
            private int _segmentLength;
            private int _stepsTakenInSegment;
            private int _x;
            private int _z;
            private int _dx;
            private int _dz;

            public SpiralSearch() { }

            /// <summary>
            /// Count of GetNextNode calls since the last StartSearch, which callers use as a probe
            /// limit.
            /// </summary>
            public int NodesSearched
            {
                get;
                private set;
            }

            public void StartSearch(IGraph graph, Vector3 startPosition)
            {
                // World forward and right as axes keep the spiral in the x/z plane.
                StartSearch(graph, startPosition, Vector3.forward, Vector3.right);
            }

            public void StartSearch(IGraph graph, Vector3 startPosition, Vector3 forward, Vector3 right)
            {
                _graph                 = graph;
                _position              = startPosition;
                _forward               = forward;
                _right                 = right;
                _segmentLength         = 1;
                _stepsTakenInSegment   = 0;
                _x                     = 0;
                _z                     = 0;
                _dx                    = 0;
                // The initial direction (0,1) is one step along forward.
                _dz                    = 1;
                NodesSearched          = 0;
            }

            public AstarGraphNode GetNextNode()
            {
                NodesSearched++;

                // The first call probes the start point itself at offset (0,0); offsets count grid
                // cells, and Resolution scales them to world units.
                var pos  = _position + ((_z * _forward) + (_x * _right)) * _graph.Resolution;
                var node = _graph.GetNearest(pos) as AstarGraphNode;
                _x  += _dx;
                _z  += _dz;
                _stepsTakenInSegment++;

                if (_stepsTakenInSegment == _segmentLength)
                {
                    _stepsTakenInSegment = 0;

                    // Turns 90 degrees each time: forward (0,1) becomes right (1,0), then back
                    // (0,-1), then left (-1,0).
                    var tmp = _dz;
                    _dz = -_dx;
                    _dx = tmp;

                    // ChangedDirection
                    if (_dx == 0)
                    {
                        // Runs grow when the new direction lies along forward or back, giving
                        // lengths 1,1,2,2,3,3; the first probes are (0,0), (0,1), (1,1), (1,0),
                        // (1,-1), (0,-1), (-1,-1).
                        _segmentLength++;
                    }
                }

                return node;
            }
        }
    }
}
