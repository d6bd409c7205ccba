using System.Collections;
using UnityEngine;

/// <summary>
/// The view of a ladder vehicle: its ladder extends from the animation point (or the vehicle) to a
/// target on the mission clock.
/// </summary>
public class LadderVehicleView : VehicleView
{
    private const float ExtendSpeed = 4f;

    public float LadderLength { get; private set; }

    /// <summary>
    /// Once the ladder reaches the target, heightAccessed is called with its foot and its top.
    /// </summary>
    public void ReachTarget(HeightAccessedDelegate heightAccessed, Vector3 targetPosition)
    {
        StartCoroutine(ExtendLadder(heightAccessed, targetPosition));
    }

    private IEnumerator ExtendLadder(HeightAccessedDelegate heightAccessed, Vector3 targetPosition)
    {
        Vector3 ladderFoot = _animationPoint != null ? _animationPoint.position : transform.position;
        float length = Vector3.Distance(ladderFoot, targetPosition);

        while (LadderLength != length)
        {
            LadderLength = Mathf.MoveTowards(LadderLength, length, ExtendSpeed * AppManager.Time.MissionTime.DeltaTime);
            yield return null;
        }

        heightAccessed(ladderFoot, targetPosition);
    }
}
