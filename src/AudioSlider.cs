/*
 * Writes the slider's value to a named AudioMixer parameter whenever SetSliderValue is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class AudioSlider : MonoBehaviour
{
    public string ParameterName;
    public AudioMixer Mixer;
    public Slider VolumeSlider;

    public void SetSliderValue()
    {
        Mixer.SetFloat(ParameterName, VolumeSlider.value/2.0f);
        // At the minimum, the raw value overwrites the halved one. For example, a minimum of -80
        // sets -80 rather than -40.
        if (VolumeSlider.value == VolumeSlider.minValue)
        {
            Mixer.SetFloat(ParameterName, VolumeSlider.value);
        }
    }
}
