using UnityEngine;

/// <summary>
/// A ladder has reached its target: staff climb from the start to the end point.
/// </summary>
public delegate void HeightAccessedDelegate(Vector3 climbStartPosition, Vector3 climbEndPoint);
