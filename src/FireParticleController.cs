/*
 * Each ParticleControls binds one particle system to a fire type and scales its speed, size,
 * emission and alpha from a 0–1 drive value, which is either temperature or intensity.
 * FireParticleController sits on a child of a FlammableObject. At Start it destroys the particle
 * systems whose controls don't fit the object's fire type and initializes the rest. Every half
 * second it then updates them while the object burns. Init must run before Start or
 * UpdateParticleSystem, because it caches the base values the blends scale from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ParticleControls
{
    [Enum(typeof(FlammableObject.FireType))]
    public FlammableObject.FireType FireType;

    [Enum(typeof(ParticleControlMethod))]
    public ParticleControlMethod ControlMethod;
    public ParticleSystem ControlledParticleSystem;

    [Range(0,1)]
    public float EffectOnOverallSpeed;
    [Range(0,1)]
    public float EffectOnStartingSize;
    [Range(0,1)]
    public float EffectOnStartingSpeed;
    [Range(0,1)]
    public float EffectOnEmissionRate;
    [Range(0,1)]
    public float EffectOnColorAlpha;

    public bool IsScaledWithObject = false;

    float _overallSpeed;
    float _startingSize;
    float _startingSpeed;
    float _emissionRate;
    float _colorAlpha;
    Color _origColor;
    Color _newColor;
    float _startTime;

    bool _isStarted = false;

	public ParticleControls(){}

    public void Init(Vector3 scale)
    {
        var massFactor = 1f;
        if (IsScaledWithObject)
        {
            ControlledParticleSystem.gameObject.transform.localScale = Vector3.Scale(scale, ControlledParticleSystem.gameObject.transform.localScale);
            // Scale magnitude boosts the cached emission rate; for example, a scale of (1,1,1)
            // gives about 1.73.
            massFactor = scale.magnitude;
        }
        _overallSpeed = ControlledParticleSystem.playbackSpeed;
        _startingSize = ControlledParticleSystem.startSize;
        _startingSpeed = ControlledParticleSystem.startSpeed;
        _emissionRate = ControlledParticleSystem.emissionRate*massFactor;
        _colorAlpha = ControlledParticleSystem.startColor.a;

        _origColor = ControlledParticleSystem.startColor;
        _newColor =_origColor;

        // The system plays with emission off, so nothing appears until Start enables it.
        ControlledParticleSystem.Play();
        ControlledParticleSystem.enableEmission = false;
    }

    public void Start()
    {
        // Start is called on every tick while the type matches; this guard keeps _startTime from
        // resetting and restarting the fade-in.
        if (_isStarted)
            return;
        ControlledParticleSystem.enableEmission = true;
        _startTime = Time.time;
        _isStarted = true;
    }

    public void Stop()
    {
        // Clearing the flag lets the next Start restart the two-second ramp from zero.
        _isStarted = false;
        ControlledParticleSystem.enableEmission = false;
    }

    public void UpdateParticleSystem(float temperature, float intensity, float massFactor)
    {
        var tweenTime = 2f;
        var t = (ControlMethod == ParticleControlMethod.BasedOnIntensity) ? intensity : temperature;
        // Ramps from 0 to 1 over two seconds after Start and scales size and emission so the fire
        // grows in. Alpha and speed are not ramped.
        var time = Mathf.Clamp01((Time.time - _startTime)/tweenTime);

        // Each blend equals base*(1 - e + e*t); for example, e=0.5 and t=0.2 give base*0.6.
        ControlledParticleSystem.playbackSpeed = _overallSpeed*t*EffectOnOverallSpeed + _overallSpeed*(1-EffectOnOverallSpeed);
        // Size uses massFactor squared, so a factor of 0.5 quarters it.
        ControlledParticleSystem.startSize = (_startingSize*t*EffectOnStartingSize + _startingSize*(1-EffectOnStartingSize))*massFactor*massFactor*time;
        ControlledParticleSystem.startSpeed = (_startingSpeed*t*EffectOnStartingSpeed + _startingSpeed*(1-EffectOnStartingSpeed))*massFactor;
        ControlledParticleSystem.emissionRate = (_emissionRate*t*EffectOnEmissionRate + _emissionRate*(1-EffectOnEmissionRate))*time;
        float alpha = _colorAlpha*t*EffectOnColorAlpha + _colorAlpha*(1-EffectOnColorAlpha);
        _newColor.a = alpha;
        ControlledParticleSystem.startColor = _newColor;
    }

}

public class FireParticleController : MonoBehaviour
{
    public ParticleControls[] FireParticleControls;

    FlammableObject _flObject;

    Task _updateParticlesTask;

    private FlammableObject.FireType _fireType = FlammableObject.FireType.None;

    void Start()
    {
        // If the parent has no FlammableObject, Start returns before the update task exists, so no
        // particles are ever driven.
        _flObject = transform.parent.gameObject.GetComponent<FlammableObject>();
        if (_flObject == null)
            return;

        // Removals go to a copy, because the original array is being iterated.
        var list = new List<ParticleControls>(FireParticleControls);
        var listPSToDestroy = new List<GameObject>();

        foreach (var pc in FireParticleControls)
        {
            if (!MeetsCriteria(pc, _flObject.CurrentFireType))
            {
                list.Remove(pc);
                listPSToDestroy.Add(pc.ControlledParticleSystem.gameObject);
            }
            else
            {
                var scale = _flObject.IsEffectSizeRelativeToObject ? _flObject.renderer.bounds.size : Vector3.one;
                pc.Init(scale);
            }
        }

        // Destruction is deferred until after the loop over the controls.
        foreach (var ps in listPSToDestroy)
            DestroyImmediate(ps);

        FireParticleControls = list.ToArray();

        // OnDestroy stops this task, which runs the half-second update loop.
        _updateParticlesTask = new Task(UpdateController());
    }

    void OnDestroy()
    {
        if (_updateParticlesTask != null)
        {
            _updateParticlesTask.Stop();
            _updateParticlesTask = null;
        }
    }

    IEnumerator UpdateController()
    {
        var wait = new WaitForSeconds(.5f);
        while (true)
        {
            if (_flObject == null || !_flObject.IsBurning)
                StopAllFires();
            else
            {
                UpdateParticles();
                DetermineFireType();
            }
            yield return wait;
        }
    }

    void UpdateParticles()
    {
        // Temperature above the ignition point is normalized over the range up to the maximum; for
        // example, ignition 100, max 500 and temperature 300 give 0.5.
        var temp = Mathf.Clamp01((_flObject.Temperature - _flObject.RealIgnitionPoint) / (_flObject.MaxTemperature - _flObject.RealIgnitionPoint));
        // Intensity is divided by 20 without clamping, so values above 20 exceed 1.
        var intensity = _flObject.Intensity / 20;


        // With mass 50, FireEffectMaxSizeAtMass 100 and effect 0.4, the result is 0.5*0.4 + 0.6 =
        // 0.8.
        var massfactor = Mathf.Clamp01(_flObject.Mass / _flObject.FireEffectMaxSizeAtMass) * _flObject.EffectOfMassToFireParticles + (1 - _flObject.EffectOfMassToFireParticles);
       
        foreach (var pc in FireParticleControls)
        {
            pc.UpdateParticleSystem(temp, intensity, massfactor);
        }
    }

    bool MeetsCriteria(ParticleControls pc, FlammableObject.FireType ft)
    {
        if (pc.FireType == ft)
            return true;
        // Normal-type controls are also kept on Electrical objects.
        if (pc.FireType == FlammableObject.FireType.Normal && ft == FlammableObject.FireType.Electrical)
            return true;
        return false;
    }

    void DetermineFireType()
    {
        _fireType = _flObject.CurrentFireType;
        foreach (var pc in FireParticleControls)
        {
            // Only exact matches start. A Normal control kept on an Electrical object is stopped
            // while the type stays Electrical.
            if (_fireType == pc.FireType)
            {
                pc.Start();
            }
            else
            {
                pc.Stop();
            }
        }
    }

    void StopAllFires()
    {
        foreach (var pc in FireParticleControls)
        {
            pc.Stop();
        }
    }

}
