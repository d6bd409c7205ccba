/*
 * A map region that tests points, excludes bounds, and names the areas connected or accessible to
 * it.
 */
using UnityEngine;

namespace Fragment.Pathfinding
{
    public interface IArea
    {
        int Id { get; }

        void ExcludeFromArea(Bounds bounds);
        bool IsPointInArea(Vector3 point);
        IArea[] ConnectedAreas();
        IArea[] AccessibleAreas();
        bool IsConnected(IArea area);
        bool IsAccessible(IArea area);
    }
}
