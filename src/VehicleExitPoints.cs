using UnityEngine;

/// <summary>
/// Marks the object in a vehicle's view whose children are the doors the crew leave by.
/// </summary>
public class VehicleExitPoints : MonoBehaviour
{
}
