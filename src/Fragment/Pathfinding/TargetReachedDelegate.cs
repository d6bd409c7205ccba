/*
 * Called with no arguments when a moving unit reaches its target.
 */
namespace Fragment.Pathfinding
{
    public delegate void TargetReachedDelegate();
}
