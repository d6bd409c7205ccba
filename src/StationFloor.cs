using UnityEngine;

/// <summary>
/// One floor of the station scene with what stands on it. FloorSpecificObjects show only while it
/// is the floor looked at.
/// </summary>
public class StationFloor : MonoBehaviour
{
    public GameObject[] FloorSpecificObjects = new GameObject[0];

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void ToggleFloorSpecificObjects(bool show)
    {
        foreach (GameObject floorObject in FloorSpecificObjects)
        {
            floorObject.SetActive(show);
        }
    }
}
