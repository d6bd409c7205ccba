using System;
using System.Linq;

/// <summary>
/// One of the player's stations, built from a StationTemplate: slots for vehicles and for staff.
/// The units at the station are those in its slots. GetStationById finds the stations that the
/// current player's data registered.
/// </summary>
public class Station
{
    private static Station[] _registeredStations = new Station[0];

    private int _stationId;
    private VehicleSlot[] _vehicleSlots;
    private StaffSlot[] _staffSlots;

    public event Action<Unit> UnitAddedToStation;
    public event Action<Unit> UnitRemovedFromStation;

    public Station(StationTemplate template)
    {
        _stationId = template.StationId;

        _vehicleSlots = new VehicleSlot[template.NumberOfVehicleSlots];
        for (int i = 0; i < _vehicleSlots.Length; i++)
        {
            _vehicleSlots[i] = new VehicleSlot();
        }

        _staffSlots = new StaffSlot[template.NumberOfStaffSlots];
        for (int i = 0; i < _staffSlots.Length; i++)
        {
            _staffSlots[i] = new StaffSlot();
        }
    }

    public static Station SelectedStation { get; set; }

    public int StationId
    {
        get { return _stationId; }
    }

    /// <summary>
    /// The player's data hands over its stations here when it creates or restores them; they
    /// replace those registered before.
    /// </summary>
    public static void RegisterStations(Station[] stations)
    {
        _registeredStations = stations;
    }

    public static Station GetStationById(int id)
    {
        return _registeredStations.FirstOrDefault(station => station.StationId == id);
    }

    public int GetAmountOfVehicleSlots()
    {
        return _vehicleSlots.Length;
    }

    public int GetAmountOfStaffSlots()
    {
        return _staffSlots.Length;
    }

    public VehicleSlot[] GetVehicleSlots(bool onlyFree)
    {
        return _vehicleSlots.Where(slot => !onlyFree || slot.IsFree()).ToArray();
    }

    public StaffSlot[] GetStaffSlots(bool onlyFree)
    {
        return _staffSlots.Where(slot => !onlyFree || slot.IsFree()).ToArray();
    }

    public Vehicle[] GetVehiclesAtThisStation()
    {
        return _vehicleSlots.Where(slot => !slot.IsFree()).Select(slot => slot.GetUnit()).ToArray();
    }

    public Staff[] GetStaffAtThisStation()
    {
        return _staffSlots.Where(slot => !slot.IsFree()).Select(slot => slot.GetUnit()).ToArray();
    }

    public VehicleSlot GetSlotByVehicle(Vehicle vehicle)
    {
        return _vehicleSlots.FirstOrDefault(slot => slot.GetUnit() == vehicle);
    }

    public StaffSlot GetSlotByStaff(Staff staff)
    {
        return _staffSlots.FirstOrDefault(slot => slot.GetUnit() == staff);
    }

    /// <summary>
    /// Puts the unit in the first free slot of its kind and raises UnitAddedToStation. False when
    /// it is here already, no slot is free or the slot turns it away (an Engineer).
    /// </summary>
    public bool AddUnit(Unit unit)
    {
        if (GetSlotByUnit(unit) != null)
        {
            return false;
        }

        VehicleSlot vehicleSlot = GetVehicleSlots(true).FirstOrDefault();
        StaffSlot staffSlot = GetStaffSlots(true).FirstOrDefault();

        if (unit is Vehicle && vehicleSlot != null)
        {
            vehicleSlot.SetUnit((Vehicle)unit);
        }
        else if (unit is Staff && staffSlot != null)
        {
            staffSlot.SetUnit((Staff)unit);
        }

        if (GetSlotByUnit(unit) == null)
        {
            return false;
        }

        if (UnitAddedToStation != null)
        {
            UnitAddedToStation(unit);
        }

        return true;
    }

    /// <summary>
    /// Frees the unit's slot and raises UnitRemovedFromStation; false when it is not here.
    /// </summary>
    public bool RemoveUnit(Unit unit)
    {
        UnitSlot slot = GetSlotByUnit(unit);

        if (slot == null)
        {
            return false;
        }

        slot.SetFree();

        if (UnitRemovedFromStation != null)
        {
            UnitRemovedFromStation(unit);
        }

        return true;
    }

    private UnitSlot GetSlotByUnit(Unit unit)
    {
        if (unit is Vehicle)
        {
            return GetSlotByVehicle((Vehicle)unit);
        }

        return GetSlotByStaff((Staff)unit);
    }
}
