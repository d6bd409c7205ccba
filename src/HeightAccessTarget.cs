using UnityEngine;

/// <summary>
/// A place up high that a ladder vehicle can reach when it stands within deploymentAreaRadius of
/// driveToPoint; staff climb the ladder to climbToPoint once the target is accessible.
/// </summary>
public class HeightAccessTarget : ActionTarget
{
    public Vector3 driveToPoint;
    public float deploymentAreaRadius;
    public Vector3 climbToPoint;

    public bool IsAccessible { get; private set; }

    public void SetAccessible(bool accessible)
    {
        IsAccessible = accessible;
    }
}
