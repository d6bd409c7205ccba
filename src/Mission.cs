using System;
using System.Collections.Generic;

/// <summary>
/// One mission being played out, made from its data: the vehicles sent to it attend it.
/// </summary>
public class Mission : IDisposable
{
    private readonly List<Vehicle> _attendingVehicles = new List<Vehicle>();

    public Mission(MissionData data)
    {
        Data = data;
    }

    public MissionData Data { get; private set; }

    /// <summary>
    /// Set once the mission has been played to its end.
    /// </summary>
    public bool MissionEnded { get; set; }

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
