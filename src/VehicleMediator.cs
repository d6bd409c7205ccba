using Fragment.R2;
using UnityEngine;

/// <summary>
/// A vehicle in a mission: its view arrives at the scene's spawn point and drives at the vehicle's
/// speed, reaching it in two seconds.
/// </summary>
public abstract class VehicleMediator : UnitMediator
{
    private const float SecondsToFullSpeed = 2f;

    /// <summary>
    /// The child of a vehicle's view that its view looks up, where work at the vehicle is done.
    /// </summary>
    protected const string AnimationPointName = "AnimationPoint";

    protected VehicleMediator(Vehicle vehicle) : base(vehicle)
    {
        VehicleModel = vehicle;
        Speed = vehicle.Speed;
        Acceleration = vehicle.Speed / SecondsToFullSpeed;

        CreateVehicleView();

        var spawnPoint = Object.FindObjectOfType(typeof(SpawnPoint)) as SpawnPoint;
        if (spawnPoint != null)
        {
            CurrentView.transform.position = spawnPoint.transform.position;
            CurrentView.transform.rotation = spawnPoint.transform.rotation;
        }
    }

    public Vehicle VehicleModel { get; private set; }

    public VehicleView CurrentVehicleView
    {
        get { return CurrentView as VehicleView; }
    }

    public PumpModel AssociatedPump
    {
        get { return VehicleModel.AssociatedPump; }
    }

    /// <summary>
    /// Called from the constructor: the view of the vehicle's kind.
    /// </summary>
    protected virtual void CreateVehicleView()
    {
        CreateView<VehicleView>();
    }
}
