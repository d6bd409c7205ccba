/*
 * Moves a staff unit along a computed path on the human graph, one step per frame inside a
 * coroutine, while keeping one node reserved for the unit. Awake overwrites the base settings with
 * staff values, among them avoiding vehicles and reserving vehicle nodes. The held node is swapped
 * for the path's target node when movement starts and for the nearest node on Reset, and the
 * previous node is released first each time. Helpers report whether another user holds the unit's
 * current node and find the closest free position.
 */
using System.Collections;
using UnityEngine;

namespace Fragment.Pathfinding
{
    public class AstarStaffMover : AstarUnitMover
    {
        /// <summary>
        /// The one node this unit holds; ReserveNode replaces it rather than adding another.
        /// </summary>
        private INode _reservedNode;

        public AstarStaffMover()
        {
        }

        protected override void Awake()
        {
            // The base Awake runs first, so the assignments below override whatever it sets.
            base.Awake();
            RepathRate = 1f;
            MinDistanceBetweenPoints = 1f;
            TargetReachedDistance = 0.1f;
            GraphType = PathfinderType.Human;
            UnitSize = 1;
            SlowDownDistance = 2;
            AvoidHumans = false;
            AvoidVehicles = true;
            ReserveHumanNodes = false;
            ReserveVehicleNodes = true;
            AvoidanceDistance = 0.5f;
            HandleNodeReserving = true;
            UseBezier = false;
            UnitWidth = .5f;
            UsePhysicsForObstacleChecks = false;
        }

        protected override IEnumerator RotateAndMove(Vector3[] path, TargetReachedDelegate targetReached)
        {
            _processedPath = path;
            IsMoving = true;
            var nodeIndex = 0;
            // Loops until nodeIndex reaches the last point; a path of zero or one points skips the
            // loop and reports the target reached at once.
            while (nodeIndex < path.Length - 1)
            {
                // Check if first node in simplified path is reached.
                if (_simplifiedPath.Count > 0)
                {
                    var simplifiedNode = _simplifiedPath.Peek();
                    if (Vector3.Distance(_cachedTransform.position, simplifiedNode) < _simplifiedNodeReachedDistance)
                        _simplifiedPath.Dequeue();
                }

                // Prepare movement variables
                var currentPosition = _cachedTransform.position;
                var nextNode = path[nodeIndex + 1];
                var movementDirection = (nextNode - currentPosition).normalized;

                var distanceToNextNode = Vector3.Distance(_cachedTransform.position, nextNode);
                var distanceToTarget = Vector3.Distance(_cachedTransform.position, _target);

                var maxSpeed = Speed;

                // Check if nextnode is walkable
                var needRepathing = !IsNextNodeWalkable(ref nextNode);
                // A blocked next point ends this walk; with stuck resolution enabled, a repath
                // runs only if the stuck cannot be resolved.
                if (needRepathing)
                {
                    if (!_resolveStucks || !ResolveStuck())
                    {
                        DoRepath();
                    }

                    yield break;
                }

                // Check is unit is in a way.
                InWorldObjectView unitInAWay;
                if (IsUnitInAWay(currentPosition, movementDirection, out unitInAWay))
                {
                    // A unit standing still in the way forces a repath and ends this walk; a
                    // moving one only caps speed at the slower of the two.
                    if (!unitInAWay.IsMoving)
                    {
                        DoRepath();
                        yield break;
                    }
                    maxSpeed = Mathf.Min(Speed, unitInAWay.Speed);
                }

                // Update speed
                _currentSpeed = UpdateCurrentSpeed(distanceToTarget, _minSpeed, maxSpeed, _currentSpeed);
                AppManager.EventAggregator.Publish(new UnitSpeedChangedMessage(_currentSpeed, CurrentUnit));

                // Calculate the new movements
                var movementAmount = movementDirection * _currentSpeed * Time.deltaTime;
                var nextPosition = _cachedTransform.position + movementAmount;
                var distanceToNextPosition = Vector3.Distance(_cachedTransform.position, nextPosition);

                // Rotate
                _cachedTransform.rotation = GetNewRotation(_cachedTransform.rotation, movementDirection, TurningSpeed);
                // Pitch and roll are cleared so the unit turns only about the vertical axis.
                _cachedTransform.eulerAngles = new Vector3(0, _cachedTransform.eulerAngles.y, 0);

                // Move
                var newPosition = GetNewPosition(ref nodeIndex, ref nextNode, ref nextPosition, ref currentPosition, distanceToNextNode, distanceToNextPosition);
                // Velocity is this frame's displacement over deltaTime: 0.05 units in 0.02 s gives
                // 2.5 units per second.
                Velocity = (newPosition - currentPosition) / Time.deltaTime;
                _cachedTransform.position = newPosition;

                ReserveNodes();

                yield return null;
            }

            // Reached only when the loop ends normally; the yield break exits above never call it.
            targetReached();
        }

        protected override void Reset(bool resetRepathTries = false)
        {
            base.Reset(resetRepathTries);
            // Runs after the base reset so the unit again holds the node nearest its position.
            ReserveClosestNode();
        }

        private void ReserveClosestNode()
        {
            if (_cachedTransform != null)
            {
                ReserveClosestNode(_cachedTransform.position);
            }
        }

        private void ReserveClosestNode(Vector3 position)
        {
            // A unit being destroyed reserves nothing new.
            if (IsDestroying)
                return;

            var targetNode = ActivePathfindingSystem.GetClosestNode(position, GraphType);
            ReserveNode(targetNode);
        }
        private void ReserveNode(INode targetNode)
        {
            // The old node is released first so the unit never holds two.
            ReleaseReservedNode();

            var action    = ReserveAction;
            // ReserveAction is switched to OnlySetReserver only around the Reserve call and then
            // restored, and _reservedNode is set only when Reserve reports success.
            ReserveAction = Fragment.Pathfinding.ReserveAction.OnlySetReserver;
            if (targetNode != null && targetNode.Reserve(this))
            {
                _reservedNode = targetNode;
            }

            ReserveAction = action;
        }

        protected override void StartMoving(Vector3[] path)
        {
            if (TargetNode != null)
            {
                // The destination is reserved before the base starts movement, releasing the node
                // held until now.
                ReserveNode(TargetNode);
            }
            base.StartMoving(path);
        }

        private void ReleaseReservedNode()
        {
            // Released only if this unit still holds it; if another user holds it, nothing is
            // released and the reference stays.
            if (_reservedNode != null && _reservedNode.IsReservedBy(this))
            {
                _reservedNode.Release();
                _reservedNode = null;
            }
        }

        public bool IsOnReservedNode()
        {
            if (_cachedTransform == null)
            {
                return false;
            }

            var node = ActivePathfindingSystem.GetClosestNode(_cachedTransform.position, GraphType);
            // True only when another user holds the nearest node; the unit's own reservation gives
            // false.
            return node == null ? false : (node.IsReserved && !node.IsReservedBy(this)); 
        }

        public void ReserveCurrentNode()
        {
            ReserveClosestNode();
        }

        public Vector3 GetClosestFreePosition()
        {
            if (_cachedTransform == null)
            {
                return Vector3.zero;
            }

            var node = ActivePathfindingSystem.GetClosestFreeNode(_cachedTransform.position, this, GraphType);
            // Falls back to the unit's own position when the spiral search finds no free node
            // within its probe limit; with no cached transform the method returns Vector3.zero.
            return node == null ? _cachedTransform.position : node.Position;
        }
    }
}
