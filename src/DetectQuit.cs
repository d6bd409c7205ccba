/*
 * Sets a static flag, never cleared, when Unity sends OnApplicationQuit.
 */
using UnityEngine;

public class DetectQuit : MonoBehaviour
{
    public static bool IsQuitting { get; private set; }

    private void OnApplicationQuit()
    {
        IsQuitting = true;
    }
}
