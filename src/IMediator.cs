using UnityEngine;

/// <summary>
/// Joins a model to its view in a state's scene.
/// </summary>
public interface IMediator
{
    Vector3 Position { get; }

    void ShowView();

    void DestroyView();

    /// <summary>
    /// Lets go of the model and the event subscriptions; the mediator is not used again.
    /// </summary>
    void Discard();
}
