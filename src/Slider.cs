/*
 * Wraps a UISlider found among the children, with name and amount labels found by the configured
 * child names. It shows the value as a whole percentage and raises SliderValueChanged on every
 * change. It also keeps the value from before the latest change, so callers can read DeltaValue or
 * roll back with ResetPreviousValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Slider : MonoBehaviour
{
    private UILabel _name;
    private UILabel _amount;
    private UISlider _slider;

    private float _previousValue;

    /// <summary>
    /// Holds the most recent value, so _previousValue always trails the slider by one change.
    /// </summary>
    private Queue<float> _previousValues = new Queue<float>();
    public string NameLabelsName = "Name";
    public string AmountLabelsName = "Amount";

    public event Action<Slider, float> SliderValueChanged;

    public float Value
    {
        get { return _slider.value; }
        set { _slider.value = value; }
    }

    public float DeltaValue
    {
        get { return _slider.value - _previousValue; }
    }

    private void Awake()
    {
        // A missing component is only logged and setup continues, so the lookups must succeed for
        // the handler registration below to work.
        if (!FindAndInitComponents())
        {
            Debug.LogError("There was an error finding and initializing components!");
        }

        RegisterEventHandlers();
        Reset();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        EventDelegate.Add(_slider.onChange, HandleSliderValueChanged);
    }

    private void UnregisterEventHandlers()
    {
        EventDelegate.Remove(_slider.onChange, HandleSliderValueChanged);
    }

    public void SetSliderName(string name)
    {
        _name.text = name;
    }

    public void Reset()
    {
        _slider.value = 0;
        _previousValue = 0;
        // The same whole percentage format as later changes.
        _amount.text = _slider.value.ToString("P0");
        _previousValues.Clear();
    }

    private bool FindAndInitComponents()
    {
        _slider = GetComponentInChildren<UISlider>();
        _name = transform.FindComponent<UILabel>(NameLabelsName, true, false);
        _amount = transform.FindComponent<UILabel>(AmountLabelsName, true, false);

        return Fragment.Toolkit.AreAllAttributesNotNull(_slider, _name, _amount);
    }

    private void HandleSliderValueChanged()
    {
        if (_previousValues.Count > 0)
        {
            // Trace after Reset. A change to 0.3 leaves the previous value at 0 and queues 0.3. A
            // later change to 0.5 dequeues 0.3 as the previous value and queues 0.5, so DeltaValue
            // becomes 0.2.
            _previousValue = _previousValues.Dequeue();
        }

        _previousValues.Enqueue(_slider.value);

        UpdateAmountLabel(_slider.value);

        if (SliderValueChanged != null)
        {
            SliderValueChanged(this, _slider.value);
        }
    }

    public void ResetPreviousValue()
    {
        // Writes the value only when it differs from the stored previous value.
        if (Value != _previousValue)
        {
            Value = _previousValue;
        }
    }

    private void UpdateAmountLabel(float value)
    {
        _amount.text = value.ToString("P0");
    }
}
