/*
 * Tests for the staff, tool and vehicle-colour catalogues, stat merging, talents and rank
 * upgrades, and the starting station of a new game. Each test builds its units through the shared
 * container singletons or directly through constructors, then checks the resulting types, stats
 * and slot assignments. FirefighterBase is the reference firefighter stat set that several tests
 * compare against or merge into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fragment.Pathfinding.UnitStats;
using Fragment.Pathfinding.UnitStats.Talents.Paramedic;
using Fragment.R2;
using Fragment.R2.PlayerProgression;
using UnityEngine;
using Xunit;

public class UnitsTests
{
    /// <summary>
    /// xUnit creates a new instance of this class for every test, so Host.Reset runs before each
    /// test.
    /// </summary>
    public UnitsTests()
    {
        Host.Reset();
    }

    /// <summary>
    /// The stats the first catalogue template is expected to yield. Tests that merge or apply
    /// talents measure their changes from this baseline.
    /// </summary>
    static FirefighterStats FirefighterBase()
    {
        return new FirefighterStats(100f, 100, 200f, 20f, 1f, 1f, 1f, 1f, 5f);
    }

    [Fact]
    public void StaffCatalogueBuildsStaffOfTheTemplatesType()
    {
        StaffContainer container = StaffContainer.Instance;
        // The catalogue holds a firefighter template first, then a paramedic template. The
        // paramedic test below relies on index 1.
        Assert.Equal(new[] { StaffTemplate.Type.Firefighter, StaffTemplate.Type.Paramedic }, container.AllStaff.Select(t => t.StaffType));

        var template = new StaffTemplate(StaffTemplate.Type.Firefighter) { LocalizationKey = "STAFF_JOHN", StaffRank = Staff.Rank.Senior };
        // ConstructStaff picks the Staff subclass from the template's type and carries over the
        // localization key as NameKey, along with the rank.
        Staff firefighter = container.ConstructStaff(template);
        Assert.IsType<Firefighter>(firefighter);
        Assert.Equal("STAFF_JOHN", firefighter.NameKey);
        Assert.Equal(Staff.Rank.Senior, firefighter.StaffRank);
        Assert.Equal(FirefighterBase(), firefighter.Stats);

        Staff paramedic = container.ConstructStaff(container.AllStaff[1]);
        Assert.IsType<Paramedic>(paramedic);
        Assert.Equal(new ParamedicStats(100f, 100, 1f, 5f, 1f, 1f, 0.4f), paramedic.Stats);
        // A template built without a type yields no staff, not an exception.
        Assert.Null(container.ConstructStaff(new StaffTemplate()));
    }

    /// <summary>
    /// Encodes five tool flags as a digit string in the order limited, placeable, fixed, quickly
    /// usable, carryable. For example, "11001" means limited, placeable and carryable.
    /// </summary>
    static string Flags(ToolModel tool)
    {
        return string.Concat(new[] { tool.IsLimited(), tool.IsPlaceable(), tool.IsFixed(), tool.IsQuicklyUsable(), tool.IsCarryable() }.Select(b => b ? 1 : 0));
    }

    [Fact]
    public void ToolCatalogueBuildsANewModelPerTemplate()
    {
        // The model types in the same order as the container's templates, so index i pairs a
        // template with the class it must produce.
        var types = new[] { typeof(Nozzle), typeof(MainCoupler), typeof(FoamMixerModel), typeof(PortablePump), typeof(UndergroundHydrant), typeof(Stretcher),
            typeof(MedKit), typeof(DoctorKit), typeof(Defibrillator), typeof(OxygenBottleStorage), typeof(ExtinguisherStorage) };
        ToolContainer container = ToolContainer.Instance;
        Assert.Equal(types.Length, container.ToolTemplates.Count);
        for (int i = 0; i < types.Length; i++)
        {
            var template = new ToolTemplate(container.ToolTemplates[i].ToolType) { LocalizationKey = "KEY" + i, Price = 10 * i, RequiredProgression = i };
            ToolModel tool = container.ConstructTool(template);
            Assert.IsType(types[i], tool);
            Assert.Equal(Tuple.Create("KEY" + i, 10 * i, i), Tuple.Create(tool.LocalizationKey, tool.Price, tool.RequiredProgression));
            // Each call builds a fresh model, so two calls with one template never share state.
            Assert.NotSame(tool, container.ConstructTool(template));
        }
        Assert.Null(container.ConstructTool(new ToolTemplate(ToolTemplate.Type.Unspecified)));

        ToolModel[] tools = { new Axe(), new ConnectingHose(), new MedKit(), new DoctorKit(), new Defibrillator(), new ExtinguisherStorage() };
        // The axe and the connecting hose are only quickly usable and carryable. The three medical
        // kits are limited, placeable and carryable. The extinguisher storage is limited, fixed
        // and quickly usable.
        Assert.Equal(new[] { "00011", "00011", "11001", "11001", "11001", "10110" }, tools.Select(Flags));
        Assert.Equal(new[] { ToolCategory.Rescue, ToolCategory.Extinguishing, ToolCategory.FirstAid, ToolCategory.Medical, ToolCategory.Medical, ToolCategory.Extinguishing },
            tools.Select(t => t.ToolCategory));
        Assert.Equal(4, new ExtinguisherStorage().ItemCount);

        var kit = new MedKit { Price = 5 };
        ToolModel clone = kit.Clone();
        Assert.IsType<MedKit>(clone);
        Assert.NotSame(kit, clone);
        Assert.Equal(5, clone.Price);

        var hydrant = new UndergroundHydrant { AmountOfExtinguishant = 50f };
        hydrant.Reset();
        // Reset refills the hydrant from the 50 set above to its maximum.
        Assert.Equal(hydrant.MaxAmountOfExtinguishant, hydrant.AmountOfExtinguishant);
    }

    [Fact]
    public void VehicleColoursAreTheFiveOfInit()
    {
        List<VehicleColor> colors = VehicleColorContainer.Instance.VehicleColors;
        Assert.Equal(new[] { Color.white, Color.black, Color.red, Color.green, Color.blue }, colors.Select(c => c.Color));
        Assert.Equal(colors.Select(c => c.Color), colors.Select(c => c.GUIColor));
        // Only the first colour, white, gets a dark, nearly opaque callsign colour. The other four
        // share a light, translucent one.
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 0.9f), colors[0].CallsignColor);
        Assert.All(colors.Skip(1), c => Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 0.3f), c.CallsignColor));
    }

    [Fact]
    public void StatsMergeOverwriteThenAddThenMultiply()
    {
        var stats = new StaffStats(50f, 10, 1f);
        // The merge sources are listed as multiply, add, overwrite, but the result shows they are
        // applied as overwrite, then add, then multiply. For the float: 50 is overwritten to 100,
        // plus 20 gives 120, times 1.2 gives 144. For the int: 10 becomes 50, plus 5 gives 55,
        // times 1 stays 55. For the last value: 1 becomes 2, plus 0, times 1 stays 2.
        stats.Merge(new[]
        {
            new StaffStats(1.2f, 1, 1f, StatsMergeType.multiply),
            new StaffStats(20f, 5, 0f, StatsMergeType.add),
            new StaffStats(100f, 50, 2f)
        });
        Assert.Equal(new StaffStats(144f, 55, 2f), stats);
        Assert.Equal(new StaffStats(144f, 55, 2f).GetHashCode(), stats.GetHashCode());

        FirefighterStats firefighter = FirefighterBase();
        // Multiplying by 2 doubles only the first value, from 100 to 200. The paramedic-only 7 in
        // the next merge has no firefighter field to land on, so it changes nothing.
        firefighter.Merge(new StaffStats(2f, 1, 1f, StatsMergeType.multiply));
        firefighter.Merge(new ParamedicStats(0f, 0, 0f, 7f, 0f, 0f, 0f, StatsMergeType.add));
        Assert.Equal(new FirefighterStats(200f, 100, 200f, 20f, 1f, 1f, 1f, 1f, 5f), firefighter);
        firefighter.Merge(new FirefighterStats(1f, 1, 1f, 1f, 1f, 1f, 1f, 1f, 1.2f, StatsMergeType.multiply));
        // Times 1.2 on the last value turns 5 into 6.
        Assert.Equal(6f, firefighter.CarrySpeed);

        var paramedic = new ParamedicStats(100f, 100, 1f, 5f, 1f, 1f, 0.4f);
        // Adding a firefighter stat set to a paramedic changes nothing, since its shared leading
        // values are zero and its other values have no paramedic field.
        paramedic.Merge(new FirefighterStats(0f, 0, 9f, 9f, 0f, 9f, 9f, 9f, 9f, StatsMergeType.add));
        Assert.Equal(new ParamedicStats(100f, 100, 1f, 5f, 1f, 1f, 0.4f), paramedic);
        paramedic.Merge(new ParamedicStats(1f, 1, 1f, 1f, 1f, 1f, 1.5f, StatsMergeType.multiply));
        Assert.NotEqual(new ParamedicStats(100f, 100, 1f, 5f, 1f, 1f, 0.4f), paramedic);
    }

    /// <summary>
    /// The product of the seven firefighter stats. A smaller product after an injury shows the
    /// stats dropped overall, without fixing which single stat changed.
    /// </summary>
    static float Product(FirefighterStats s)
    {
        return s.MaxHealth * s.SetupSpeed * s.MaxOxygen * s.ExtinguishingPower * s.DoorBreakingEfficiency * s.ClimbingSpeed * s.CarrySpeed;
    }

    [Fact]
    public void TalentsChangeStatsAndRankUpsAreTakenOnce()
    {
        var firefighter = new Firefighter(new StaffTemplate(StaffTemplate.Type.Firefighter));
        firefighter.ApplyTalent(new USARTraining());
        firefighter.ApplyTalent(new ForcedEntryQualification());
        firefighter.ApplyTalent(new NaturalBornLeader());
        // Together the three talents raise the first value from 100 to 120 and the seventh from 1
        // to 1.2, and they add no skills.
        Assert.Equal(new FirefighterStats(120f, 100, 200f, 20f, 1f, 1f, 1.2f, 1f, 5f), firefighter.Stats);
        Assert.Equal(1.2f, firefighter.DoorBreakingEfficiency);
        Assert.Empty(firefighter.Skills);

        var paramedic = new Paramedic(new StaffTemplate(StaffTemplate.Type.Paramedic));
        paramedic.ApplyTalent(new ALSTraining());
        // ALS training gives the paramedic exactly one skill, a HealCommand, and leaves its stats
        // at their starting values.
        Assert.IsType<HealCommand>(Assert.Single(paramedic.Skills));
        Assert.Equal(new ParamedicStats(100f, 100, 1f, 5f, 1f, 1f, 0.4f), paramedic.Stats);

        // The upgrade offers two talents for the Senior rank and needs 300 experience. At 299 it
        // is not available, at exactly 300 it is.
        var upgrade = new RankUpgrade(new SCBASpecialist(), new FirstAidSpecialist(), Staff.Rank.Senior, 300f, firefighter);
        firefighter.Experience = 299f;
        Assert.False(upgrade.IsAvailable(firefighter));
        firefighter.Experience = 300f;
        Assert.True(upgrade.IsAvailable(firefighter));
        // Choosing Talent2 marks the rank as taken, which makes the upgrade unavailable again even
        // though experience still meets the threshold. The chosen talent also gives the
        // firefighter a TreatVictimCommand skill.
        upgrade.TakenTalent = upgrade.Talent2;
        firefighter.ApplyTalent(upgrade.TakenTalent);
        Assert.True(upgrade.IsRankTaken());
        Assert.False(upgrade.IsAvailable(firefighter));
        Assert.IsType<TreatVictimCommand>(Assert.Single(firefighter.Skills));

        foreach (Talent injury in new[] { FirefighterInjuries.GiveMajorInjury(), FirefighterInjuries.GiveCriticalInjury() })
        {
            float before = Product((FirefighterStats)firefighter.Stats);
            firefighter.ApplyTalent(injury);
            Assert.True(Product((FirefighterStats)firefighter.Stats) < before, injury.Name);
        }
    }

    /// <summary>
    /// A new game has one station with id 1, three vehicle slots and six staff slots. Its two
    /// vehicles and two staff leave one free vehicle slot and four free staff slots.
    /// </summary>
    [Fact]
    public void NewGameGivesTheStartingStationWithItsCrew()
    {
        PlayerData data = PlayerData.CreateNewGame();
        Station station = Assert.Single(data.PlayerStations);
        Assert.Same(station, Station.GetStationById(1));
        Assert.Null(Station.GetStationById(2));
        Assert.Equal(3, station.GetAmountOfVehicleSlots());
        Assert.Equal(6, station.GetAmountOfStaffSlots());
        Assert.Equal(new[] { typeof(FireEngine), typeof(Ambulance) }, station.GetVehiclesAtThisStation().Select(v => v.GetType()));
        Assert.Equal(data.PlayerVehicles, station.GetVehiclesAtThisStation());
        Assert.Equal(new[] { typeof(Firefighter), typeof(Paramedic) }, station.GetStaffAtThisStation().Select(s => s.GetType()));
        Assert.Equal(data.PlayerStaff, station.GetStaffAtThisStation());
        Assert.Single(station.GetVehicleSlots(true));
        Assert.Equal(4, station.GetStaffSlots(true).Length);

        Vehicle engine = data.PlayerVehicles[0];
        Vehicle ambulance = data.PlayerVehicles[1];
        Assert.Same(engine, station.GetSlotByVehicle(engine).GetUnit());
        Staff paramedic = data.PlayerStaff[1];
        Assert.Equal(new[] { data.PlayerStaff[0] }, engine.AssociatedStaff);
        Assert.Equal(new[] { paramedic }, ambulance.AssociatedStaff);
        Assert.Equal(new[] { typeof(MainCoupler), typeof(Nozzle), typeof(ExtinguisherStorage), typeof(OxygenBottleStorage) }, engine.Tools.Select(t => t.GetType()));
        Assert.Equal(new[] { typeof(Stretcher), typeof(MedKit), typeof(DoctorKit), typeof(Defibrillator) }, ambulance.Tools.Select(t => t.GetType()));
        // Moving the paramedic onto the engine keeps it in its own station slot.
        Assert.True(engine.AddStaffMemberToVehicle(paramedic));
        Assert.Same(paramedic, station.GetSlotByStaff(paramedic).GetUnit());

        var seen = new List<string>();
        station.UnitAddedToStation += unit => seen.Add("+" + unit.GetType().Name);
        station.UnitRemovedFromStation += unit => seen.Add("-" + unit.GetType().Name);
        // Adding the engine's driver is refused, and the count of four free staff slots stays the
        // same.
        Assert.False(station.AddUnit(engine.Driver));
        Assert.Equal(4, station.GetStaffSlots(true).Length);
        // Dismissing the paramedic removes it from the player's staff, from the engine and from
        // its station slot. Adding it back then succeeds, raising one remove event and then one
        // add event.
        data.DismissStaff(paramedic);
        Assert.Single(data.PlayerStaff);
        Assert.Equal(new[] { data.PlayerStaff[0] }, engine.AssociatedStaff);
        Assert.Null(station.GetSlotByStaff(paramedic));
        Assert.True(station.AddUnit(paramedic));
        Assert.Equal(new[] { "-Paramedic", "+Paramedic" }, seen);
    }
}
