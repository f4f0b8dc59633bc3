using UnityEngine;

/// <summary>
/// One section of the app's audio (stage, step or misc), loaded by AudioData.
/// </summary>
[CreateAssetMenu(fileName = "AudioData", menuName = "ZenroNex/Create Audio Data", order = 1)]
public class AudioDataAsset : ScriptableObject
{
    public AudioDataItem[] Data;
}
