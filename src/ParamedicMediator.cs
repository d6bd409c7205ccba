using Fragment;
using UnityEngine;

/// <summary>
/// A paramedic in a mission; the stretcher is held on a node of its view.
/// </summary>
public class ParamedicMediator : StaffMediator
{
    private const string StretcherToolNodeName = "StretcherToolNode";

    public ParamedicMediator(Paramedic staff) : base(staff)
    {
        ParamedicModel = staff;
    }

    public Paramedic ParamedicModel { get; private set; }

    /// <summary>
    /// The view's node named StretcherToolNode; the view itself when it has none.
    /// </summary>
    public Transform GetStretcherToolNode()
    {
        Transform node = CurrentView.transform.FindByName(StretcherToolNodeName, true, true);
        return node != null ? node : CurrentView.transform;
    }

    protected override void AddAnimator()
    {
        CurrentView.gameObject.AddComponent<ParamedicAnimator>().Mediator = this;
    }
}
