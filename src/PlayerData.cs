using System.Collections.Generic;
using System.Linq;
using Fragment.R2;
using Fragment.R2.PlayerProgression;

/// <summary>
/// The player's game: stations, staff and vehicles (GameManager.CurrentPlayerData). Plain fields,
/// so that the save system can store and restore it whole.
/// </summary>
public class PlayerData
{
    private List<Station> _stations = new List<Station>();
    private List<Staff> _staff = new List<Staff>();
    private List<Vehicle> _vehicles = new List<Vehicle>();

    public Station[] PlayerStations
    {
        get { return _stations.ToArray(); }
    }

    public Staff[] PlayerStaff
    {
        get { return _staff.ToArray(); }
    }

    public Vehicle[] PlayerVehicles
    {
        get { return _vehicles.ToArray(); }
    }

    /// <summary>
    /// A new game: every starting station of StationContainer, each with a vehicle of every free
    /// (price 0) vehicle template and a member of every free staff template as far as its slots
    /// go; the vehicles get their starting tools and crews. The stations are registered for
    /// Station.GetStationById.
    /// </summary>
    public static PlayerData CreateNewGame()
    {
        var data = new PlayerData();

        foreach (StationTemplate template in StationContainer.Instance.StationTemplates.Where(t => t.IsStartingStation))
        {
            var station = new Station(template);
            data._stations.Add(station);

            foreach (VehicleTemplate vehicleTemplate in VehicleContainer.Instance.VehicleTemplates.Where(t => t.Price == 0))
            {
                data.AddVehicle(VehicleContainer.Instance.ConstructVehicle(vehicleTemplate), station);
            }

            foreach (StaffTemplate staffTemplate in StaffContainer.Instance.AllStaff.Where(t => t.Price == 0))
            {
                data.AddStaff(StaffContainer.Instance.ConstructStaff(staffTemplate), station);
            }
        }

        data.EquipStartingVehicles();
        data.RegisterStations();
        return data;
    }

    /// <summary>
    /// Fills the vehicles' tool slots with their type's starting tools, and seats the
    /// firefighters on the fire engines and the paramedics on the ambulances while there are seats.
    /// </summary>
    private void EquipStartingVehicles()
    {
        foreach (Vehicle vehicle in _vehicles)
        {
            VehicleContainer.StartingToolSet toolSet = VehicleContainer.Instance.StartingTools.Find(set => set.VehicleType == vehicle.VehicleType);
            for (int i = 0; toolSet != null && i < toolSet.Tools.Length && i < vehicle.ToolSlots.Length; i++)
            {
                ToolTemplate template = ToolContainer.Instance.ToolTemplates.Find(t => t.ToolType == toolSet.Tools[i]);
                vehicle.ToolSlots[i].SetTool(ToolContainer.Instance.ConstructTool(template));
            }
        }

        foreach (Staff staffMember in _staff)
        {
            foreach (Vehicle vehicle in _vehicles)
            {
                if ((staffMember is Paramedic ? vehicle is Ambulance : vehicle is FireEngine) && vehicle.AddStaffMemberToVehicle(staffMember))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Makes this data's stations the ones Station.GetStationById finds; call it again after this
    /// data is restored from a save.
    /// </summary>
    public void RegisterStations()
    {
        Station.RegisterStations(PlayerStations);
    }

    /// <summary>
    /// False when the station has no free staff slot for the member.
    /// </summary>
    public bool AddStaff(Staff staffMember, Station station)
    {
        if (!station.AddUnit(staffMember))
        {
            return false;
        }

        _staff.Add(staffMember);
        return true;
    }

    /// <summary>
    /// False when the station has no free vehicle slot.
    /// </summary>
    public bool AddVehicle(Vehicle vehicle, Station station)
    {
        if (!station.AddUnit(vehicle))
        {
            return false;
        }

        _vehicles.Add(vehicle);
        return true;
    }

    /// <summary>
    /// Takes the member off the crew, off its vehicle and out of its station slot.
    /// </summary>
    public void DismissStaff(Staff staffMember)
    {
        if (staffMember.AssociatedVehicle != null)
        {
            staffMember.AssociatedVehicle.RemoveStaffMemberFromVehicle(staffMember);
        }

        foreach (Station station in _stations)
        {
            station.RemoveUnit(staffMember);
        }

        _staff.Remove(staffMember);
    }
}
