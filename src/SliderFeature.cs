/*
 * Editor-created slider feature whose value bands map a 0 to 100 reading to a named range and a
 * texture value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Data/Slider Feature", order = 1)]
public class SliderFeature : ScriptableObject
{
    public string FeatureName;
    public string MorphID;
    public SliderFeatureDataItem[] SliderValues;
    public AudioClip FeatureAudio;

    /// <summary>
    /// Bands are open at the bottom and closed at the top, and the first match wins. With bands
    /// 0–30 and 30–60, a value of 30 picks the first band and 31 the second. A value of 0, or any
    /// value outside every band, falls back to the first band, which throws if SliderValues is
    /// empty.
    /// </summary>
    public SliderFeatureDataItem GetSliderValue(int textureValue)
    {
        for (int i = 0; i < SliderValues.Length; i++)
        {
            if(textureValue > SliderValues[i].LowerValue && textureValue <= SliderValues[i].UpperValue)
                return SliderValues[i];
        }

        return SliderValues[0];
    }
}

[System.Serializable]
public class SliderFeatureDataItem
{
    public string RangeName;
    [Range(0,100)]
    public int LowerValue;
    [Range(0, 100)]
    public int UpperValue;
    public float TextureValue;
}
