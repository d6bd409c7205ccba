/*
 * Relays each onChange of the UISlider on the same GameObject as a C# event that carries the
 * slider and its new value. Nothing is raised while no handler is attached.
 */
using System;

using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SliderEventHandler : MonoBehaviour
{
    private UISlider _slider;

    public event Action<UISlider,float> SliderValueChanged;

    private void Awake()
    {
        _slider = GetComponent<UISlider>();
        EventDelegate.Add(_slider.onChange, HandleSliderValueChanged);
    }

    private void HandleSliderValueChanged()
    {
        if (SliderValueChanged != null)
        {
            SliderValueChanged(_slider, _slider.value);
        }
    }
}
