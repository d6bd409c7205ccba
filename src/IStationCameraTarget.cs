using UnityEngine;

/// <summary>
/// A place the station camera can be sent to: its position and floor, the camera's distances and
/// whether it may rotate there (else it is held at RotateAngle).
/// </summary>
public interface IStationCameraTarget
{
    bool ActivateFloor { get; }
    int Floor { get; }
    float MaxDist { get; }
    float MinDist { get; }
    bool AllowRotate { get; }
    float RotateAngle { get; }
    float LookAtHeightOffset { get; }
    Vector3 Position { get; }
}
