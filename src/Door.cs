using UnityEngine;

/// <summary>
/// The door of an access point, on the same object; damage breaks it.
/// </summary>
public class Door : MonoBehaviour
{
    public float Health = 100f;

    public AccessPoint GetAccessPoint()
    {
        return GetComponent<AccessPoint>();
    }

    /// <summary>
    /// Takes the damage off the door's health; true once the door is broken.
    /// </summary>
    public bool DamageObject(float damage)
    {
        Health -= damage;
        return Health <= 0f;
    }
}
