using System;
using System.Collections.Generic;
using Fragment.R2;
using SaveGameSystem;

/// <summary>
/// One mission being played out, made from its data: the vehicles sent to it attend it.
/// </summary>
public class Mission : IDisposable
{
    private readonly List<Vehicle> _attendingVehicles = new List<Vehicle>();

    /// <summary>
    /// Holds the mediators of the mission's scene, so it is not saved; a loaded mission starts
    /// with none laid.
    /// </summary>
    [ExcludeFromSave]
    private ExtinguishingSystem _extinguishingSystem;

    public Mission(MissionData data)
    {
        Data = data;
    }

    public MissionData Data { get; private set; }

    /// <summary>
    /// Set once the mission has been played to its end.
    /// </summary>
    public bool MissionEnded { get; set; }

    /// <summary>
    /// The hoses laid in the mission.
    /// </summary>
    public ExtinguishingSystem ExtinguishingSystem
    {
        get { return _extinguishingSystem ?? (_extinguishingSystem = new ExtinguishingSystem()); }
    }

    public Vehicle[] GetAttendingVehicles()
    {
        return _attendingVehicles.ToArray();
    }

    public void AddAttendingVehicles(params Vehicle[] vehicles)
    {
        _attendingVehicles.AddRange(vehicles);
    }

    public void RemoveAttendingVehicles(params Vehicle[] vehicles)
    {
        foreach (Vehicle vehicle in vehicles)
        {
            _attendingVehicles.Remove(vehicle);
        }
    }

    public void Dispose()
    {
        _attendingVehicles.Clear();
    }
}
