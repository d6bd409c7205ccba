/*
 * Inspector-configured camera stop that StationCameraController.SetTarget reads through
 * IStationCameraTarget. Clicking the object's collider passes this target to the scene's
 * controller. Position is taken live from the transform.
 */
using UnityEngine;
using Fragment.Utility;

public class StationCameraTarget : MonoBehaviour, IStationCameraTarget
{
    public bool activateFloor = true;

    [ConditionalVisibility("activateFloor", true)]
    public int floor;

    public float maxDist = 20f;
    /// <summary>
    /// Equal default min and max distances fix the zoom distance.
    /// </summary>
    public float minDist = 20f;
    public bool allowRotate = true;
    /// <summary>
    /// Applied only when allowRotate is false.
    /// </summary>
    public float rotationAngle;
    public float lookAtHeightOffset;

    private StationCameraController _controller;

     void Start()
    {
        _controller = FindObjectOfType<StationCameraController>();
    }

    void OnMouseDown()
    {
        _controller.SetTarget(this);
    }


    public bool ActivateFloor { get { return activateFloor; } }
    public int Floor { get { return floor; } set { floor = value; } }
    public float MaxDist { get { return maxDist; } }
    public float MinDist { get { return minDist; } }
    public bool AllowRotate { get { return allowRotate; } }
    public float RotateAngle { get { return rotationAngle; } }
    public float LookAtHeightOffset { get { return lookAtHeightOffset; } }
    public Vector3 Position { get { return transform.position; } }
}
