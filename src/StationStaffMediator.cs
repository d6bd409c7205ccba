using Fragment;

/// <summary>
/// The station mediator of a staff member: its view stands idle in the animation its slot picks.
/// </summary>
public abstract class StationStaffMediator : StationUnitMediator
{
    private StationStaffAnimator _animator;
    private string _animation;

    protected StationStaffMediator(Staff staff)
        : base(staff)
    {
    }

    public UnitView StaffView
    {
        get { return View; }
    }

    /// <summary>
    /// The animation plays in place of the one set before.
    /// </summary>
    public void SetAnimation(string animationName)
    {
        if (_animation != null)
        {
            _animator.SetAnimation(_animation, false);
        }

        _animation = animationName;
        _animator.SetAnimation(_animation, true);
    }

    protected override UnitView CreateView()
    {
        UnitView view = base.CreateView();
        _animator = view.gameObject.AddComponent<StationStaffAnimator>();
        _animator.Mediator = this;
        return view;
    }
}
