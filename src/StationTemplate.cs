/*
 * Serializable progression entry for a station, identified by an integer id. It holds the
 * activation price, unlock requirement, pictures, callsign, slot counts and a starting-station
 * flag. As an IUnlockable it builds its unlock title and text keys from the id rather than from a
 * stored localization key.
 */
using System;
using Fragment.R2.PlayerProgression;
using UnityEngine;


[Serializable]
public class StationTemplate : IUnlockable
{
    [SerializeField]
    private int _stationId;

    [SerializeField]
    private bool _isStartingStation;

    [SerializeField]
    private int _activationPrice;

    [SerializeField]
    private int _requiredProgression;

    [SerializeField]
    private string _guiPicture;
    
    [SerializeField]
    private string _callsign;

    [SerializeField]
    private int _numberOfVehicleSlots;

    [SerializeField]
    private int _numberOfStaffSlots;

    [SerializeField]
    private string _portraitPicture;


    /// <summary>
    /// Only the id is set: other numbers start at 0, the flag at false and strings at null. There
    /// is no parameterless constructor.
    /// </summary>
    public StationTemplate(int id)
    {
        _stationId = id;
    }

    /// <summary>
    /// Changing StationId also changes which localization keys Name and Description read.
    /// </summary>
    public int StationId
    {
        get { return _stationId; }
        set { _stationId = value; }
    }

    public int ActivationPrice
    {
        get { return _activationPrice; }
        set { _activationPrice = value; }
    }

    public int RequiredProgression
    {
        get { return _requiredProgression; }
        set { _requiredProgression = value; }
    }

    public string PortraitPicture
    {
        get { return _portraitPicture; }
        set { _portraitPicture = value; }
    }

    public string GUIPicture
    {
        get { return _guiPicture; }
        set { _guiPicture = value; }
    }

    public string Callsign
    {
        get { return _callsign; }
        set { _callsign = value; }
    }

    public int NumberOfVehicleSlots
    {
        get { return _numberOfVehicleSlots; }
        set { _numberOfVehicleSlots = value; }
    }

    public int NumberOfStaffSlots
    {
        get { return _numberOfStaffSlots; }
        set { _numberOfStaffSlots = value; }
    }

    public bool IsStartingStation
    {
        get { return _isStartingStation; }
        set { _isStartingStation = value; }
    }

    //------------
    //IUnlockable
    //------------
    public string Description
    {
        // The id is written in decimal, so station 3 looks up "STATION_3_UNLOCK_TEXT" in the
        // Station sheet, and Name uses "STATION_3_UNLOCK_TITLE".
        get { return LocalizationHelper.Get("STATION_" + _stationId + "_UNLOCK_TEXT", LocalizationHelper.Sheet.Station); }
    }

    public string Name
    {
        get { return LocalizationHelper.Get("STATION_" + _stationId + "_UNLOCK_TITLE", LocalizationHelper.Sheet.Station); }
    }
}
