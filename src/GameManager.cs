using UnityEngine;

/// <summary>
/// Holds the running game's data; AppManager creates it under the system objects.
/// </summary>
public class GameManager : MonoBehaviour
{
}
