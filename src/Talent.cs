/*
 * Base talent holding a localization name key, a description key, an optional array of stat blocks
 * to merge and an optional array of unit commands; these are set only at construction because
 * their setters are private. Subclasses override SpriteName, and the base returns an empty string.
 */
using UnityEngine;

using SaveGameSystem;

[SaveInstanceFields(Visibilities.None)]
public class Talent
{
    private StaffStats[] _stats;
    private string _name = string.Empty;
    private string _description = string.Empty;
    private UnitCommand[] _skills;

    /// <summary>
    /// Both stats and skills may be null, as the talents that grant only stats or nothing at all
    /// pass.
    /// </summary>
    public Talent(string name, string description, StaffStats[] stats, UnitCommand[] skills = null)
    {
        _stats = stats;
        _name = name;
        _description = description;
        _skills = skills;
    }

    public virtual string SpriteName
    {
        get
        {
            return string.Empty;
        }
    }

    public UnitCommand[] Skills
    {
        get
        {
            return _skills;
        }

        private set
        {
            _skills = value;
        }
    }

    public StaffStats[] Stats
    {
        get
        {
            return _stats;
        }

        private set
        {
            _stats = value;
        }
    }

    public string Description
    {
        get
        {
            return _description;
        }

        private set
        {
            _description = value;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }

        private set
        {
            _name = value;
        }
    }

    public float TimeToLive;

    public bool IsTimeLimited;
}
