using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fragment.Pathfinding
{
    /// <summary>
    /// Moves its GameObject along paths from the mission's PathFindingSystem. MoveTo asks for a
    /// path; the unit speeds up with Acceleration to Speed, turns with TurningSpeed, slows within
    /// SlowDownDistance of the target and stops there. It keeps the nodes under it reserved and asks
    /// for a new path when its way is blocked.
    /// </summary>
    public abstract class AstarUnitMover : MonoBehaviour, IPathUser
    {
        /// <summary>
        /// After this many new paths for one target a blocked unit gives up and stops.
        /// </summary>
        private const int MaxRepathTries = 5;

        protected Transform _cachedTransform;
        protected Vector3[] _processedPath;
        protected Queue<Vector3> _simplifiedPath = new Queue<Vector3>();
        protected float _simplifiedNodeReachedDistance = 0.5f;
        protected Vector3 _target;
        protected bool _resolveStucks = true;
        protected float _currentSpeed;
        protected float _minSpeed = 0.3f;

        private PathFindingSystem _activePathfindingSystem;
        private TargetReachedDelegate _targetReached;
        private INode[] _reservedNodes = new INode[0];
        private int _repathTries;

        #region Properties

        public IMediator CurrentUnit { get; set; }
        public float Speed { get; set; } = 2f;
        public float Acceleration { get; set; } = 4f;
        public float TurningSpeed { get; set; } = 10f;
        public float CurrentSpeed { get { return _currentSpeed; } }
        public bool IsMoving { get; protected set; }
        public Vector3 Velocity { get; protected set; }

        /// <summary>
        /// Seconds a blocked unit waits before it asks for a new path.
        /// </summary>
        protected float RepathRate { get; set; }
        protected float MinDistanceBetweenPoints { get; set; }
        protected float TargetReachedDistance { get; set; }
        protected PathfinderType GraphType { get; set; }
        /// <summary>
        /// The length, and UnitWidth the width, of the box of nodes the unit reserves under it.
        /// </summary>
        protected int UnitSize { get; set; }
        protected float UnitWidth { get; set; }
        protected float SlowDownDistance { get; set; }
        protected bool AvoidHumans { get; set; }
        protected bool AvoidVehicles { get; set; }
        protected bool ReserveHumanNodes { get; set; }
        protected bool ReserveVehicleNodes { get; set; }
        protected float AvoidanceDistance { get; set; }
        protected bool HandleNodeReserving { get; set; } = true;
        protected bool UseBezier { get; set; }
        protected bool UsePhysicsForObstacleChecks { get; set; }

        protected bool IsDestroying { get; private set; }
        protected INode TargetNode { get; private set; }

        protected PathFindingSystem ActivePathfindingSystem
        {
            get
            {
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

        #endregion

        #region IPathUser implementation

        public ReserveAction ReserveAction { get; set; } = ReserveAction.SetTag;
        public int ReservedNodeTag { get; set; }

        /// <summary>
        /// Untagged nodes, the library's tags and the unit's own.
        /// </summary>
        public int TraversableTags
        {
            get { return AstarPathFinder.DefaultPassableTags | (1 << ReservedNodeTag); }
        }

        #endregion

        public void MoveTo(Vector3 target, TargetReachedDelegate targetReached)
        {
            Reset(true);
            _target = target;
            _targetReached = targetReached;
            TargetNode = ActivePathfindingSystem.GetClosestNode(target, GraphType);
            RequestPath();
        }

        #region Protected methods

        protected virtual void Awake()
        {
            _cachedTransform = transform;
        }

        protected virtual void Reset(bool resetRepathTries = false)
        {
            StopAllCoroutines();
            IsMoving = false;
            Stand();
            if (resetRepathTries)
            {
                _repathTries = 0;
            }
            ReserveNodes();
        }

        protected virtual void StartMoving(Vector3[] path)
        {
            StopAllCoroutines();
            _simplifiedPath = new Queue<Vector3>(SimplifyPath(path));
            var points = _simplifiedPath.ToArray();
            StartCoroutine(RotateAndMove(UseBezier ? Bezier(points) : points, OnTargetReached));
        }

        /// <summary>
        /// Heads straight for each point in turn, and slows in a turn as much as its heading is off
        /// its way.
        /// </summary>
        protected virtual IEnumerator RotateAndMove(Vector3[] path, TargetReachedDelegate targetReached)
        {
            _processedPath = path;
            IsMoving = true;
            var nodeIndex = 0;
            while (nodeIndex < path.Length - 1)
            {
                var currentPosition = _cachedTransform.position;
                var nextNode = path[nodeIndex + 1];
                var movementDirection = (nextNode - currentPosition).normalized;

                InWorldObjectView unitInAWay;
                var isUnitInAWay = IsUnitInAWay(currentPosition, movementDirection, out unitInAWay);
                if (!IsNextNodeWalkable(ref nextNode) || (isUnitInAWay && !unitInAWay.IsMoving))
                {
                    if (!ResolveStuck())
                    {
                        DoRepath();
                    }
                    yield break;
                }

                var maxSpeed = isUnitInAWay ? Mathf.Min(Speed, unitInAWay.Speed) : Speed;
                maxSpeed *= Mathf.Max(Vector3.Dot(_cachedTransform.forward, movementDirection), 0.25f);
                _currentSpeed = UpdateCurrentSpeed(Vector3.Distance(currentPosition, _target), _minSpeed, maxSpeed, _currentSpeed);
                AppManager.EventAggregator.Publish(new UnitSpeedChangedMessage(_currentSpeed, CurrentUnit));

                var nextPosition = currentPosition + movementDirection * _currentSpeed * Time.deltaTime;
                _cachedTransform.rotation = GetNewRotation(_cachedTransform.rotation, movementDirection, TurningSpeed);
                var newPosition = GetNewPosition(ref nodeIndex, ref nextNode, ref nextPosition, ref currentPosition,
                    Vector3.Distance(currentPosition, nextNode), Vector3.Distance(currentPosition, nextPosition));
                Velocity = (newPosition - currentPosition) / Time.deltaTime;
                _cachedTransform.position = newPosition;

                ReserveNodes();

                yield return null;
            }

            targetReached();
        }

        protected bool IsNextNodeWalkable(ref Vector3 nextNode)
        {
            return ActivePathfindingSystem.IsClosestNodeWalkable(nextNode, this, GraphType);
        }

        /// <summary>
        /// A unit of a kind this one avoids is in the way when it holds the node AvoidanceDistance
        /// ahead, or, with physics checks, when a ray that long hits it.
        /// </summary>
        protected bool IsUnitInAWay(Vector3 position, Vector3 direction, out InWorldObjectView unitInAWay)
        {
            unitInAWay = null;
            AstarUnitMover other = null;
            if (UsePhysicsForObstacleChecks)
            {
                RaycastHit hit;
                if (Physics.Raycast(new Ray(position, direction), out hit, AvoidanceDistance, Physics.DefaultRaycastLayers))
                {
                    other = hit.collider.GetComponent<AstarUnitMover>();
                }
            }
            else
            {
                var node = ActivePathfindingSystem.GetClosestNode(position + direction * AvoidanceDistance, GraphType) as AstarGraphNode;
                other = node == null ? null : node.Reserver as AstarUnitMover;
            }

            if (other == null || other == this || !(other.GraphType == PathfinderType.Human ? AvoidHumans : AvoidVehicles))
            {
                return false;
            }
            unitInAWay = other.GetComponent<InWorldObjectView>();
            return unitInAWay != null;
        }

        /// <summary>
        /// Within SlowDownDistance of the target the top speed falls off towards minSpeed; the speed
        /// changes by Acceleration a second.
        /// </summary>
        protected float UpdateCurrentSpeed(float distanceToTarget, float minSpeed, float maxSpeed, float currentSpeed)
        {
            if (distanceToTarget < SlowDownDistance)
            {
                maxSpeed = Mathf.Lerp(minSpeed, maxSpeed, distanceToTarget / SlowDownDistance);
            }
            return Mathf.MoveTowards(currentSpeed, Mathf.Max(maxSpeed, minSpeed), Acceleration * Time.deltaTime);
        }

        protected Quaternion GetNewRotation(Quaternion rotation, Vector3 direction, float turningSpeed)
        {
            if (direction == Vector3.zero)
            {
                return rotation;
            }
            return Quaternion.Slerp(rotation, Quaternion.LookRotation(direction), turningSpeed * Time.deltaTime);
        }

        /// <summary>
        /// The end of the step, unless the step reaches the next point (to within a millimetre, so
        /// that rounding cannot hold the unit just short of it; the last point within
        /// TargetReachedDistance): then the next point is passed and the rest of the step goes on
        /// towards the point after it.
        /// </summary>
        protected Vector3 GetNewPosition(ref int nodeIndex, ref Vector3 nextNode, ref Vector3 nextPosition, ref Vector3 currentPosition, float distanceToNextNode, float distanceToNextPosition)
        {
            var isLastNode = nodeIndex + 2 == _processedPath.Length;
            if (distanceToNextPosition < distanceToNextNode - 0.001f && !(isLastNode && distanceToNextNode <= TargetReachedDistance))
            {
                return nextPosition;
            }

            nodeIndex++;
            var passedNode = nextNode;
            nextPosition = passedNode;
            if (!isLastNode)
            {
                nextNode = _processedPath[nodeIndex + 1];
                nextPosition = Vector3.MoveTowards(passedNode, nextNode, Mathf.Max(distanceToNextPosition - distanceToNextNode, 0f));
            }
            return nextPosition;
        }

        /// <summary>
        /// A blocked unit gets new paths; after MaxRepathTries of them it gives up and stops where
        /// it is, and this returns true.
        /// </summary>
        protected bool ResolveStuck()
        {
            if (_repathTries < MaxRepathTries)
            {
                return false;
            }
            Reset(true);
            return true;
        }

        /// <summary>
        /// The unit stands and asks for a new path to its target after RepathRate seconds.
        /// </summary>
        protected void DoRepath()
        {
            _repathTries++;
            Stand();
            StartCoroutine(Repath());
        }

        /// <summary>
        /// Moves the unit's reservation to the box of nodes under it on the graphs it reserves; a
        /// unit being destroyed only lets go.
        /// </summary>
        protected void ReserveNodes()
        {
            if (!HandleNodeReserving)
            {
                return;
            }

            if (_reservedNodes.Length > 0)
            {
                ActivePathfindingSystem.ReleaseNodes(_reservedNodes, this);
                _reservedNodes = new INode[0];
            }

            if (IsDestroying)
            {
                return;
            }

            var graphs = new List<PathfinderType>();
            if (ReserveHumanNodes)
            {
                graphs.Add(PathfinderType.Human);
            }
            if (ReserveVehicleNodes)
            {
                graphs.Add(PathfinderType.Vehicle);
            }
            var box = new Bounds(Vector3.zero, new Vector3(UnitWidth, 0f, UnitSize));
            _reservedNodes = ActivePathfindingSystem.ReserveNodes(box, _cachedTransform, this, graphs.ToArray());
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A unit standing still holds its place; one already sent on its way keeps going.
        /// </summary>
        private void Start()
        {
            if (!IsMoving)
            {
                Reset(true);
            }
        }

        private void OnDestroy()
        {
            IsDestroying = true;
            Reset();
        }

        private void Stand()
        {
            _currentSpeed = 0f;
            Velocity = Vector3.zero;
            AppManager.EventAggregator.Publish(new UnitSpeedChangedMessage(_currentSpeed, CurrentUnit));
        }

        private IEnumerator Repath()
        {
            yield return new WaitForSeconds(RepathRate);
            RequestPath();
        }

        private void RequestPath()
        {
            ActivePathfindingSystem.GetPath(_cachedTransform.position, _target, StartMoving, GraphType);
        }

        private void OnTargetReached()
        {
            Reset(true);
            if (_targetReached != null)
            {
                _targetReached();
            }
        }

        /// <summary>
        /// Drops each point nearer than MinDistanceBetweenPoints to the one kept before it; the first
        /// and the last stay.
        /// </summary>
        private List<Vector3> SimplifyPath(Vector3[] path)
        {
            var points = new List<Vector3>();
            for (int i = 0; i < path.Length; i++)
            {
                if (points.Count == 0 || i == path.Length - 1 || Vector3.Distance(points[points.Count - 1], path[i]) >= MinDistanceBetweenPoints)
                {
                    points.Add(path[i]);
                }
            }
            return points;
        }

        /// <summary>
        /// Rounds each corner with a quadratic curve from the middle of the leg before it to the
        /// middle of the leg after it.
        /// </summary>
        private static Vector3[] Bezier(Vector3[] points)
        {
            if (points.Length < 3)
            {
                return points;
            }

            var curve = new List<Vector3> { points[0] };
            for (int i = 1; i < points.Length - 1; i++)
            {
                var from = (points[i - 1] + points[i]) * 0.5f;
                var to = (points[i] + points[i + 1]) * 0.5f;
                // A curve starts where the one before it ended.
                for (int step = i == 1 ? 0 : 1; step <= 4; step++)
                {
                    var t = step / 4f;
                    curve.Add((1 - t) * (1 - t) * from + 2 * (1 - t) * t * points[i] + t * t * to);
                }
            }
            curve.Add(points[points.Length - 1]);
            return curve.ToArray();
        }

        #endregion
    }
}
