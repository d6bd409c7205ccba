/*
 * Tests the fire code in three areas. FireManager finds flammables near a point and spreads heat
 * over mission time. FireParticleController picks and scales particle systems by fire type.
 * FireSfxController picks a sound group by fire type. Each test builds objects with the Flammable
 * helper on a freshly reset TestWorld, then advances frames with Host.Step and asserts on the
 * state that results. The constructor also unpauses the mission clock, which is static and shared
 * with the other test classes.
 */
using System.Linq;
using Fragment.R2;
using UnityEngine;
using Xunit;

public class FireTests
{
    public FireTests()
    {
        // xUnit builds a new instance of the class for each test, so this resets the shared engine
        // world before every test.
        TestWorld.Reset();
        // Fires burn on the mission clock, which the map pauses; a test before may have left it so.
        AppManager.Time.MissionTime.IsPaused = false;
    }

    /// <summary>
    /// Puts a FlammableObject with a Collider at (x, 0, z) on the ground plane. The default of 20
    /// degrees is what the tests treat as cold: the neighbour stays at 20 while the clock is
    /// paused.
    /// </summary>
    static FlammableObject Flammable(float x, float z, float temperature = 20f)
    {
        var go = new GameObject("Flammable");
        go.transform.position = new Vector3(x, 0, z);
        go.AddComponent<Collider>();
        var flammable = go.AddComponent<FlammableObject>();
        flammable.Temperature = temperature;
        return flammable;
    }

    [Fact]
    public void FireManagerFindsReachableFiresAndNeighbours()
    {
        // Distances from the origin: burning 3, near 5, the massless one 4, the one behind the
        // wall 6 and the far one 30.
        var burning = Flammable(3, 0, 400f);
        var near = Flammable(0, 5);
        var behindWall = Flammable(-6, 0);
        Flammable(30, 0);
        // At distance 4 this would come between burning and near, so its absence from the first
        // query shows that an object with zero mass is left out.
        Flammable(0, -4).Mass = 0;
        // A thin collider at x = -3, 10 units deep along z, on the Wall layer. It stands between
        // the origin and the flammable at (-6, 0), and the test expects that flammable to be
        // excluded and never to catch.
        var wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("Wall") };
        wall.transform.position = new Vector3(-3, 0, 0);
        wall.AddComponent<Collider>().size = new Vector3(0.2f, 5, 10);

        // As the mission's object holder makes it, with the scene's flammables up.
        var manager = new FireManager();

        // Near is still at 20 degrees here, yet it is expected in the result, so this query
        // returns flammables and not only burning ones.
        Assert.Equal(new[] { burning, near }, manager.GetFiresNearPosition(Vector3.zero));
        Assert.True(manager.IsNearFire(Vector3.zero));
        Assert.False(manager.IsNearFire(new Vector3(-8, 0, 0)));
        Assert.Equal(new[] { near }, manager.GetNearbyFireAndNeighbors(Vector3.zero));

        // Nothing grows or spreads while the mission clock is paused.
        AppManager.Time.MissionTime.IsPaused = true;
        // 30 * 60 steps at the default frame time, the same count used again below once the clock
        // runs.
        Host.Step(30 * 60);
        Assert.Equal(0f, burning.Intensity);
        Assert.Equal(20f, near.Temperature);
        AppManager.Time.MissionTime.IsPaused = false;

        // The fire heats its neighbour until it catches, not the one behind the wall.
        Host.Step(30 * 60);
        Assert.True(near.IsBurning);
        Assert.False(behindWall.IsBurning);
        // The point (0, 0, 8) is 3 from near and about 8.5 from burning, so with 4 passed as the
        // second argument only the newly caught fire can satisfy the check.
        Assert.True(manager.IsNearFire(new Vector3(0, 0, 8), 4f));

        manager.CleanUp();
        // After CleanUp the query gives null rather than an empty array.
        Assert.Null(manager.GetFiresNearPosition(Vector3.zero));
        Assert.False(manager.IsNearFire(Vector3.zero));
    }

    /// <summary>
    /// Hangs the particle system on a child of the fire object, named after the fire type, and sets
    /// all three effect factors to 1 so the expected sizes come from the fire alone.
    /// </summary>
    static ParticleControls Control(Transform parent, FlammableObject.FireType type, ParticleControlMethod method)
    {
        var go = new GameObject(type.ToString());
        go.transform.parent = parent;
        return new ParticleControls
        {
            FireType = type, ControlMethod = method, ControlledParticleSystem = go.AddComponent<ParticleSystem>(),
            EffectOnStartingSize = 1, EffectOnEmissionRate = 1, EffectOnColorAlpha = 1
        };
    }

    [Fact]
    public void ParticleControllerKeepsItsFireTypeAndScalesWithTheFire()
    {
        var flammable = Flammable(0, 0, 550f);
        flammable.CurrentFireType = FlammableObject.FireType.Electrical;
        flammable.Intensity = 10;
        // Zero growth, heating and burn rates keep intensity and temperature fixed across the 90
        // steps, so the asserted values do not drift.
        flammable.IntensityGrowth = flammable.HeatingRate = flammable.BurnRate = 0;
        flammable.Mass = 50;
        flammable.EffectOfMassToFireParticles = 0.6f;
        var fire = new GameObject("Fire");
        fire.transform.parent = flammable.transform;
        var controller = fire.AddComponent<FireParticleController>();
        var normal = Control(fire.transform, FlammableObject.FireType.Normal, ParticleControlMethod.BasedOnTemperature);
        var electric = Control(fire.transform, FlammableObject.FireType.Electrical, ParticleControlMethod.BasedOnIntensity);
        var liquid = Control(fire.transform, FlammableObject.FireType.Liquid, ParticleControlMethod.BasedOnIntensity);
        controller.FireParticleControls = new[] { normal, electric, liquid };

        Host.Step(90);
        Assert.Equal(new[] { normal, electric }, controller.FireParticleControls);
        // Compares with == rather than Assert.Null: a destroyed Unity object still exists as a C#
        // reference and only compares equal to null through Unity's operator.
        Assert.True(liquid.ControlledParticleSystem == null);
        var ps = electric.ControlledParticleSystem;
        Assert.True(ps.enableEmission);
        Assert.False(normal.ControlledParticleSystem.enableEmission);
        // Intensity 10 of 20 gives 0.5; mass 50 of 100 with effect 0.6 gives a mass factor of 0.7.
        Assert.Equal(0.5f * 0.49f, ps.startSize, 4);
        Assert.Equal(5f, ps.emissionRate, 4);
        Assert.Equal(0.5f, ps.startColor.a, 4);

        flammable.CurrentFireType = FlammableObject.FireType.Normal;
        // Normal controls are based on temperature, so the expected 0.75 here comes from 675
        // degrees and is again multiplied by the same 0.49.
        flammable.Temperature = 675f;
        Host.Step(90);
        Assert.False(ps.enableEmission);
        Assert.True(normal.ControlledParticleSystem.enableEmission);
        Assert.Equal(0.75f * 0.49f, normal.ControlledParticleSystem.startSize, 4);

        flammable.Temperature = 20f;
        Host.Step(15);
        // Cooling back to 20 degrees is expected to turn the normal control's emission off within
        // 15 steps.
        Assert.False(normal.ControlledParticleSystem.enableEmission);
    }

    [Fact]
    public void SfxPlaysTheFireTypesSoundWhileBurningAndUnmuted()
    {
        // The SFX mute flag is set explicitly because its state is not part of what this test
        // builds.
        AudioSettingsManager.SetBusMuted(AudioSettingsManager.AudioBus.SFX, false);
        var flammable = Flammable(0, 0, 400f);
        flammable.Intensity = 10;
        flammable.IntensityGrowth = 0;
        flammable.gameObject.AddComponent<FireSfxController>();

        Host.Step();
        var playing = MasterAudio.PlayingVariations.Single();
        Assert.Equal("sfx_burning", playing.soundGroupName);
        Assert.Equal(0.5f, playing.volume, 2);

        AudioSettingsManager.SetBusMuted(AudioSettingsManager.AudioBus.SFX, true);
        Host.Step();
        // Muting is expected to stop the sound outright, not only to lower its volume.
        Assert.Empty(MasterAudio.PlayingVariations);
        AudioSettingsManager.SetBusMuted(AudioSettingsManager.AudioBus.SFX, false);
        flammable.CurrentFireType = FlammableObject.FireType.Liquid;
        Host.Step();
        Assert.Equal("sfx_burning_liquid", MasterAudio.PlayingVariations.Single().soundGroupName);

        flammable.CurrentFireType = FlammableObject.FireType.Electrical;
        Host.Step();
        Assert.Equal("sfx_burning_electric", MasterAudio.PlayingVariations.Single().soundGroupName);

        // The fire eats its mass and goes out.
        flammable.Mass = 0.01f;
        // A mass of 0.01 is expected to burn away within 30 steps; once the object stops burning
        // its sound stops too.
        Host.Step(30);
        Assert.False(flammable.IsBurning);
        Assert.Empty(MasterAudio.PlayingVariations);
    }
}
