using UnityEngine;

/// <summary>
/// Holds the map's road graph in the scene for the navigators that move on it.
/// </summary>
public class GraphHolder : MonoBehaviour
{
	public MapGraph Graph = new MapGraph ();
}
