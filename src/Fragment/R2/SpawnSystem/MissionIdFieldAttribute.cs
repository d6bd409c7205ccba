using UnityEngine;

/// <summary>
/// Marks an int field that holds the id of a mission in the MissionContainer.
/// </summary>
public class MissionIdFieldAttribute : PropertyAttribute
{
}
