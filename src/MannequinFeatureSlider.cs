/*
 * Wraps a single integer slider as a mannequin feature: the value drives a morph weight directly
 * and selects a named range, which supplies the displayed name and an optional age texture value.
 */
using System.Reflection;
using UnityEngine;

public class MannequinFeatureSlider : MannequinFeature
{
    public MannequinFeatureSlider(SliderFeature features, int currentValue, FieldInfo propertyRef) : base(propertyRef)
    {
        Index = 0;
        // A single entry, flagged as a slider.
        Count = 1;
        isSlider = true;
        _feature = features;
        CurrentValue = currentValue;

        // Resolves the range at once so the name is ready before any update.
        _updateValue();
    }

    private SliderFeatureDataItem _current;
    private SliderFeature _feature;

    public int CurrentValue { get; private set; }

    public override void UpdateMannequin(MannequinDataItem data)
    {
        _propertyRef.SetValue(data, CurrentValue);
    }

    public override void UpdateValue(int newValue)
    {
        base.UpdateValue(newValue);
        CurrentValue = newValue;
        _updateValue();
        MonoSingletonPersistent<MannequinController>.Instance.SetBlendWeight(_feature.MorphID, CurrentValue);

        // A TextureValue of 0 or less means this range sets no age.
        if(_current.TextureValue > 0)
        {
               MonoSingletonPersistent<MannequinController>.Instance.SetAge(_current.TextureValue);
        }
    }

    public override string GetFeatureName()
    {
        return _current.RangeName;
    }

    public override string GetGroupName()
    {
        return _feature.FeatureName;
    }

    private void _updateValue()
    {
        // Ranges are inclusive at both ends and the first match wins: with 0–30 and 31–60, a value
        // of 45 selects the second; a value in no range leaves _current as it was.
        for(int i = 0; i < _feature.SliderValues.Length; i++)
        {
            if(CurrentValue >= _feature.SliderValues[i].LowerValue && CurrentValue <= _feature.SliderValues[i].UpperValue)
            {
                _current = _feature.SliderValues[i];
                break;
            }
        }
    }

    public override AudioClip GetCategoryAudio()
    {
        return _feature.FeatureAudio;
    }
}
