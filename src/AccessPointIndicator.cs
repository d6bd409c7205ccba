using UnityEngine;

/// <summary>
/// The marker over an access point target.
/// </summary>
public class AccessPointIndicator : MonoBehaviour
{
    public TargetState State { get; private set; }

    public void SetState(TargetState state)
    {
        State = state;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
