using UnityEngine;

/// <summary>
/// Joins a unit in a mission to its view, which moves at the mediator's speed. The player can
/// select it.
/// </summary>
public abstract class UnitMediator : IMediator, ISelectable
{
    protected UnitMediator(Unit unit)
    {
        UnitModel = unit;
    }

    public Unit UnitModel { get; private set; }

    public UnitView CurrentView { get; private set; }

    public float Speed { get; protected set; }

    public float Acceleration { get; protected set; }

    public Unit SelectableUnit
    {
        get { return UnitModel; }
    }

    /// <summary>
    /// Makes a view of the given type, with empty children of the given names, among the state's
    /// objects and joins it to this mediator.
    /// </summary>
    protected void CreateView<T>(params string[] childNames) where T : UnitView
    {
        var view = new GameObject(UnitModel.GetType().Name);
        foreach (string childName in childNames)
        {
            new GameObject(childName).transform.parent = view.transform;
        }

        CurrentView = view.AddComponent<T>();
        CurrentView.transform.parent = StateObjectHolder.GetStateObjectParent();
        CurrentView.CurrentUnitMediator = this;
    }

    #region IMediator

    public Vector3 Position
    {
        get { return CurrentView != null ? CurrentView.transform.position : Vector3.zero; }
    }

    public void ShowView()
    {
        if (CurrentView != null)
        {
            CurrentView.gameObject.SetActive(true);
        }
    }

    public void DestroyView()
    {
        if (CurrentView != null)
        {
            Object.Destroy(CurrentView.gameObject);
            CurrentView = null;
        }
    }

    // A unit's mediator holds no subscriptions.
    public virtual void Discard()
    {
    }

    #endregion
}
