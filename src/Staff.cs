using System;
using System.Collections.Generic;
using System.Linq;
using Fragment.R2.PlayerProgression;

/// <summary>
/// A member of the player's crew, built from a StaffTemplate. Talents change the stats and grant
/// skills.
/// </summary>
public abstract class Staff : Unit
{
    public enum Rank
    {
        Trainee,
        Junior,
        Regular,
        Senior,
        Veteran,
        Chief
    }

    /// <summary>
    /// Every member made, the dead and dismissed included, for the views that remember them.
    /// </summary>
    private static readonly List<Staff> _allStaff = new List<Staff>();

    private StaffStats _stats;
    private List<Talent> _talents = new List<Talent>();
    private List<UnitCommand> _skills = new List<UnitCommand>();
    private RankUpgrade[] _rankUpgrades;

    /// <summary>
    /// Takes the template's name key, type, rank and picture; health starts at the maximum.
    /// </summary>
    protected Staff(StaffTemplate template, StaffStats stats)
    {
        NameKey = template.LocalizationKey;
        Type = template.StaffType;
        StaffRank = template.StaffRank;
        GUIPicture = template.GUIPicture;
        _stats = stats;
        Health = MaxHealth;
        _allStaff.Add(this);
    }

    /// <summary>
    /// Up to max of the members ever made that match, in the order they were made.
    /// </summary>
    public static Staff[] GetStaff(Func<Staff, bool> predicate, int max)
    {
        return _allStaff.Where(predicate).Take(max).ToArray();
    }

    public string NameKey { get; private set; }

    public string Name
    {
        get { return LocalizationHelper.Get(NameKey); }
    }

    public string NickName { get; set; }

    public StaffTemplate.Type Type { get; private set; }

    public Rank StaffRank { get; set; }

    public string GUIPicture { get; private set; }

    /// <summary>
    /// The rank's sprite, named after the rank.
    /// </summary>
    public string RankGUIPicture
    {
        get { return "rank_" + StaffRank.ToString().ToLowerInvariant(); }
    }

    public StaffStats Stats
    {
        get { return _stats; }
    }

    public float MaxHealth
    {
        get { return _stats.MaxHealth; }
    }

    public float Health { get; set; }

    public float Experience { get; set; }

    public bool IsDead { get; set; }

    public bool IsInjured
    {
        get { return CurrentStatus == Status.Injured; }
    }

    public float RemainingInjuryRecoveryTime { get; set; }

    public Vehicle AssociatedVehicle { get; set; }

    public int CompletedMissions { get; set; }

    public int SavedVictims { get; set; }

    public Talent[] Talents
    {
        get { return _talents.ToArray(); }
    }

    /// <summary>
    /// The commands the applied talents granted.
    /// </summary>
    public UnitCommand[] Skills
    {
        get { return _skills.ToArray(); }
    }

    /// <summary>
    /// The upgrades to the ranks above the member's starting rank, made on first use.
    /// </summary>
    public RankUpgrade[] RankUpgrades
    {
        get { return _rankUpgrades ?? (_rankUpgrades = StaffContainer.Instance.CreateRankUpgrades(this)); }
    }

    public string GetPortraitSpriteName(GUIHelper.PortraitSize size)
    {
        return GUIPicture + "_" + size.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// The name, followed by the nickname in quotes when there is one.
    /// </summary>
    public string GetDisplayName()
    {
        return string.IsNullOrEmpty(NickName) ? Name : Name + " \"" + NickName + "\"";
    }

    /// <summary>
    /// Merges the talent's stats (none when Stats is null) into this member's and adds its skills.
    /// A talent of one of the member's rank upgrades takes that upgrade and gives its rank.
    /// </summary>
    public void ApplyTalent(Talent talent)
    {
        RankUpgrade upgrade = RankUpgrades.FirstOrDefault(u => u.Talent1 == talent || u.Talent2 == talent);
        if (upgrade != null)
        {
            upgrade.TakenTalent = talent;
            StaffRank = upgrade.StaffRank;
        }

        if (talent.Stats != null)
        {
            _stats.Merge(talent.Stats);
        }

        if (talent.Skills != null)
        {
            _skills.AddRange(talent.Skills);
        }

        _talents.Add(talent);
    }
}
