// Stand-in for the RTS camera asset (a camera rig that orbits a look-at point; no rendering here):
// plain. The rig keeps the values it is given; JumpTo moves its look-at point to the target at once.
using UnityEngine;

public class RtsCamera : MonoBehaviour
{
    public float MaxDistance;
    public float MinDistance;
    public float LookAtHeightOffset;
    public float Rotation;
    public Vector3 LookAt;

    public void JumpTo(Vector3 target, bool smooth)
    {
        LookAt = target;
    }
}

public class RtsCameraMouse : MonoBehaviour
{
    public bool AllowTilt;
    public bool AllowRotate;
}

public class RtsCameraKeys : MonoBehaviour
{
    public bool AllowTilt;
    public bool AllowRotate;
}
