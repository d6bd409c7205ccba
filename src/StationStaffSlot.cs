using Fragment;
using UnityEngine;

/// <summary>
/// A place in the station scene where a staff member stands idle in one of the station animations.
/// </summary>
public class StationStaffSlot : StationUnitSlot
{
    private static readonly string[] Animations = {
        StationStaffAnimator.AnimName1,
        StationStaffAnimator.AnimName2,
        StationStaffAnimator.AnimName3,
        StationStaffAnimator.AnimName4,
        StationStaffAnimator.AnimName5
    };

    public string GetRandomAnimationString()
    {
        return Animations[Random.Range(0, Animations.Length)];
    }
}
