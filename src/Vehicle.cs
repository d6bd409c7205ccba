using System.Collections.Generic;
using System.Linq;
using Fragment.R2;
using Fragment.R2.PlayerProgression;
using UnityEngine;

/// <summary>
/// A vehicle of the player's, built from a VehicleTemplate: its driver, the staff on board (up to
/// the template's staff amount) and its tool slots (the template's tool amount).
/// </summary>
public abstract class Vehicle : Unit
{
    public enum Rarity
    {
        Common
    }

    private const string PortraitMaskPath = "GUI/VehiclePortraitMask";

    private static int _vehiclesMade;

    private List<Staff> _staff = new List<Staff>();
    private ToolSlot[] _toolSlots;

    protected Vehicle(VehicleTemplate template)
    {
        VehicleType = template.VehicleType;
        NameKey = template.LocalizationKey;
        Callsign = new string(VehicleType.ToString().Where(char.IsUpper).ToArray()) + "-" + ++_vehiclesMade;
        StaffAmount = template.StaffAmount;
        GUIPicture = template.GUIPicture;
        Speed = template.Speed;
        Driver = new Engineer();
        VehicleColor = VehicleColorContainer.Instance.VehicleColors[0];
        AssociatedPump = new PumpModel(template.WaterCapacity);

        _toolSlots = new ToolSlot[template.ToolAmount];
        for (int i = 0; i < _toolSlots.Length; i++)
        {
            _toolSlots[i] = new ToolSlot();
        }
    }

    public VehicleTemplate.Type VehicleType { get; private set; }

    public string NameKey { get; private set; }

    public string Name
    {
        get { return LocalizationHelper.Get(NameKey, LocalizationHelper.Sheet.Vehicle); }
    }

    /// <summary>
    /// The initials of the vehicle type and the vehicle's number, such as FE-1 for a fire engine.
    /// </summary>
    public string Callsign { get; private set; }

    public int StaffAmount { get; private set; }

    public string GUIPicture { get; private set; }

    public float Speed { get; private set; }

    /// <summary>
    /// The paint; a new vehicle has the first colour of VehicleColorContainer.
    /// </summary>
    public VehicleColor VehicleColor { get; set; }

    public Engineer Driver { get; private set; }

    /// <summary>
    /// The vehicle's own pump, holding its water.
    /// </summary>
    public PumpModel AssociatedPump { get; private set; }

    public Staff[] AssociatedStaff
    {
        get { return _staff.ToArray(); }
    }

    public ToolSlot[] ToolSlots
    {
        get { return _toolSlots; }
    }

    /// <summary>
    /// The tools in the occupied slots.
    /// </summary>
    public ToolModel[] Tools
    {
        get { return _toolSlots.Where(slot => !slot.IsFree()).Select(slot => slot.GetTool()).ToArray(); }
    }

    /// <summary>
    /// The tools in the occupied slots and the vehicle's pump.
    /// </summary>
    public ToolModel[] AssociatedTools
    {
        get { return Tools.Concat(new ToolModel[] { AssociatedPump }).ToArray(); }
    }

    /// <summary>
    /// False when every seat is taken by others; a member already on board stays.
    /// </summary>
    public bool AddStaffMemberToVehicle(Staff staffMember)
    {
        if (!_staff.Contains(staffMember) && _staff.Count >= StaffAmount)
        {
            return false;
        }

        _staff.AddUnique(staffMember);
        staffMember.AssociatedVehicle = this;
        return true;
    }

    public void RemoveStaffMemberFromVehicle(Staff staffMember)
    {
        if (_staff.Remove(staffMember))
        {
            staffMember.AssociatedVehicle = null;
        }
    }

    public string GetPortraitSpriteName(GUIHelper.PortraitSize size)
    {
        return GUIPicture + "_" + size.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// The mask that the vehicle's colour tints over the portrait.
    /// </summary>
    public Texture GetPortraitMaskTexture(GUIHelper.PortraitSize size)
    {
        return Resources.Load(PortraitMaskPath + size, typeof(Texture)) as Texture;
    }
}
