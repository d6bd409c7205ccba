using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own.
/// </summary>
public class TaskRunner : MonoBehaviour
{
}
