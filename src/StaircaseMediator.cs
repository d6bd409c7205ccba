using UnityEngine;

/// <summary>
/// Stairs in a mission. They are part of the scene: there is no view to show or destroy, and no
/// subscription to let go.
/// </summary>
public class StaircaseMediator : IMediator
{
    private readonly Staircase _staircase;

    public StaircaseMediator(Staircase staircase)
    {
        _staircase = staircase;
    }

    public Vector3 Position
    {
        get { return Vector3.zero; }
    }

    public void ShowView()
    {
    }

    public void DestroyView()
    {
    }

    public void Discard()
    {
    }
}
