using System;
using Fragment.R2;

/// <summary>
/// A step of a unit's command. The command system begins it, updates it each frame and ends it
/// when it calls EndTask; its time runs on the mission clock.
/// </summary>
public abstract class UnitTask
{
    private readonly Action<UnitTask> _taskEnded;
    private float _elapsedTime;

    /// <summary>
    /// taskEnded, when given, hears of the task once it has ended.
    /// </summary>
    protected UnitTask(UnitMediator unit, ActionTarget target, Action<UnitTask> taskEnded)
    {
        PerformingUnit = unit;
        Target = target;
        _taskEnded = taskEnded;
    }

    public UnitMediator PerformingUnit { get; protected set; }

    public ActionTarget Target { get; protected set; }

    /// <summary>
    /// The kind of tool the task is done with; null when it needs none.
    /// </summary>
    public ToolCategory? RequiredToolType { get; protected set; }

    /// <summary>
    /// Seconds of mission time the task lasts, for tasks that time themselves with TaskTimer.
    /// </summary>
    public float TotalTimeTaskTakes { get; set; }

    public bool IsFinished { get; private set; }

    protected float DeltaTime
    {
        get { return AppManager.Time.MissionTime.DeltaTime; }
    }

    /// <summary>
    /// Sets the task's time and starts its timer.
    /// </summary>
    public virtual void Begin()
    {
        _elapsedTime = 0f;
        InitTime();
    }

    public abstract void Update();

    public virtual void End()
    {
    }

    /// <summary>
    /// Ends the task once: End runs, then the one waiting for the task hears of it.
    /// </summary>
    public void EndTask()
    {
        if (IsFinished)
            return;

        IsFinished = true;
        End();

        if (_taskEnded != null)
            _taskEnded(this);
    }

    protected virtual void InitTime()
    {
    }

    /// <summary>
    /// Adds the frame's mission time; true once TotalTimeTaskTakes has passed since Begin.
    /// </summary>
    protected bool TaskTimer()
    {
        _elapsedTime += DeltaTime;
        return _elapsedTime >= TotalTimeTaskTakes;
    }
}
